/*
 * Popup-menu actions for one note: edit and permissions each open modally in their own
 * NavigationPage around a NoteDetailViewModel, while sharing pushes NoteSharingPage with a
 * NoteSharingViewModel onto the current stack.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NotepadApp.Views
{
    public partial class NotesPage : ContentPage
    {
        private async void OnEditTapped(Note note)
        {
            await Navigation.PushModalAsync(new NavigationPage(new NoteEditPage(new NoteDetailViewModel(note))));
        }

        private async void OnPermissionTapped(Note note)
        {
            await Navigation.PushModalAsync(new NavigationPage(new NotePermissionPage(new NoteDetailViewModel(note))));
        }

        private async void OnShareTapped(Note note)
        {
            await Navigation.PushAsync(new NoteSharingPage(new NoteSharingViewModel(note)));
        }
    }
}
