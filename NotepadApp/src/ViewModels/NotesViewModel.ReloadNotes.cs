/*
 * Reloads Notes through FilterList; IsBusy makes an overlapping call return at once and is cleared
 * in finally, and load errors are ignored.
 */
using System;
using Xamarin.Forms;

namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel
    {
        private async void ReloadNotes(string argument)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                var loadedNotes = await NoteSvc.GetNotesAsync();
                // Cleared only after the fetch succeeds, so a failed fetch keeps the old list.
                Notes.Clear();
                foreach (var note in FilterList(loadedNotes))
                {
                    Notes.Add(note);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
