/*
 * Tapping a row pushes NoteDetailPage for that note; Add makes a new note with the default user's
 * access and type and opens NoteEditPage modally.
 */
using System;
using System.ComponentModel;
using TimeZoneConverter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.ViewModels;

namespace NotepadApp.Views
{
    public partial class NotesPage : ContentPage
    {
        private async void OnSelectionChanged(object sender, SelectedItemChangedEventArgs e)
        {
            var note = e.SelectedItem as Note;
            if (note == null)
                return;
            await Navigation.PushAsync(new NoteDetailPage(new NoteDetailViewModel(note)));
            // Clearing the selection lets the same row be tapped again; the event this raises has
            // a null item and returns at the check above.
            lvNotes.SelectedItem = null;
        }

        private async void AddItem_Clicked(object sender, EventArgs e)
        {
            var user = ViewModel.GetDefaultUser();
            var newItem = Note.New();
            newItem.Access = user.DefaultNoteAccess;
            newItem.Type = user.DefaultNoteType;

            await Navigation.PushModalAsync(new NavigationPage(new NoteEditPage(new NoteDetailViewModel(newItem))));
        }
    }
}
