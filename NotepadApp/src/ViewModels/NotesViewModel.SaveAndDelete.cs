/*
 * Save adds or updates the note by IsNew, closes the top popup, syncs and reloads; delete takes
 * the note off the list first, then deletes it from storage and syncs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotepadApp.Models;
using Xamarin.Forms;
using NotepadApp.Views;
using Rg.Plugins.Popup.Services;
using System.Timers;
using System.Threading.Tasks;

namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel
    {
        public async void ActionSave(NoteDetailViewModel viewModel)
        {
            if (viewModel.Note.IsNew)
                await NoteSvc.AddNoteAsync(viewModel.Note);
            else await NoteSvc.UpdateNoteAsync(viewModel.Note);
            await ClosePopupAsync();
            await NoteSvc.SynchronizeNotesSilentAsync();
            await GetNotes();
        }
        public async void ActionDelete(NoteDetailViewModel viewModel)
        {
            // With no matching Id, Remove gets null and returns false, leaving the list as is,
            // while the stored note is still deleted.
            Notes.Remove(Notes.FirstOrDefault(n => n.Id == viewModel.Note.Id));
            await NoteSvc.DeleteNoteAsync(viewModel.Note.Id);
            await NoteSvc.SynchronizeNotesSilentAsync();
        }

        async Task ClosePopupAsync()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync();
        }
    }
}
