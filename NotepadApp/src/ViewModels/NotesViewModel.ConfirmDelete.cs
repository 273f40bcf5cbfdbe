/*
 * Asks the user to confirm, then removes the note from the displayed list, deletes it through the
 * note service and finishes with a silent sync.
 */
using NotepadApp.Models;
using NotepadApp.Services;
using NotepadApp.Utility;
using NotepadApp.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Diagnostics.Contracts;

namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel
    {
        public async void Delete(Note n)
        {
            // Answering No returns before anything changes.
            if (!await Application.Current.MainPage.DisplayAlert("Delete", "Are you sure?", "Yes", "No"))
            {
                return;
            }

            // Matches by Id, so an equal note held as another instance is still removed.
            Notes.Remove(Notes.FirstOrDefault(x => x.Id == n.Id));

            try
            {
                await NoteSvc.DeleteNoteAsync(n.Id);
            }
            catch (Exception)
            {

            }

            // Runs whether or not the delete above threw.
            await NoteSvc.SynchronizeNotesSilentAsync();
        }
    }
}
