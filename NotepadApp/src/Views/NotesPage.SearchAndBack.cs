/*
 * Search and back handling: the search button clears and toggles the bar, emptying the bar's text
 * resets the filter through SearchNotes, and back may show the rate popup.
 */
using System;

using Xamarin.Forms;

using NotepadApp.Utility;
using NotepadApp.ViewModels;
using NotepadApp.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using NotepadApp.Services;

namespace NotepadApp.Views
{
    public partial class NotesPage : ContentPage
    {
        private void SearchButton_Clicked(object sender, EventArgs e)
        {
            // Cleared first so the bar opens empty; if it held text, this raises TextChanged,
            // which resets the list.
            svNotes.Text = "";
            svNotes.IsVisible = !svNotes.IsVisible;
        }

        protected override bool OnBackButtonPressed()
        {
            // Fired without waiting, so the base back handling runs at once.
            PromptRateOnBack();
            return base.OnBackButtonPressed();
        }

        private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Reset all notes if the user clears the search
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                ViewModel.SearchNotes.Execute("");
            }
        }

        private async void PromptRateOnBack()
        {
            if (await ViewModel.OnBackBtnPressed())
                await PopupNavigation.Instance.PushAsync(new RateAppPage(), false);
        }
    }
}
