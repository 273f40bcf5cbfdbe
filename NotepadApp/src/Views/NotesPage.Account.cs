/*
 * Account navigation for the notes page: opens LoginPage by push and LoginAgainPage through
 * GoToAsync, and on confirmed logout broadcasts MSG_SIGNED_OUT, which NotesViewModel answers by
 * deleting all notes.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using NotepadApp.Constants;
using NotepadApp.Models;
using NotepadApp.Services;
using NotepadApp.Utility;
using NotepadApp.ViewModels;

namespace NotepadApp.Views
{
    public partial class NotesPage : ContentPage
    {
        private async void GoToLoginPage()
        {
            await Navigation.PushAsync(new LoginPage());
        }

        private async void LogoutButton_OnClicked(object sender, EventArgs e)
        {
            var userConfirm = await DisplayAlert(Resource.Language.WARNING, Resource.Language.LOGOUT_NOTICE,
                Resource.Language.CONFIRM, Resource.Language.CANCEL);

            // Cancel keeps the user signed in and the notes in place.
            if (userConfirm == false)
            {
                return;
            }

            MessagingCenter.Send(this, ConstantValues.MSG_SIGNED_OUT);
        }

        private async void GoToLoginAgainPage()
        {
            await Navigation.GoToAsync(new LoginAgainPage());
        }
    }
}
