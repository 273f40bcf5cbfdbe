/*
 * Deletes a note, removes it from the visible list, and then synchronizes without reporting
 * errors.
 */
using NotepadApp.Models;
using NotepadApp.Services;
using NotepadApp.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel
    {
        /// <summary>
        /// This is async void, so the caller cannot await it. An exception from the delete is not
        /// returned to the caller.
        /// </summary>
        private async void DeleteNote(NoteDetailViewModel noteDetail)
        {
            await NoteSvc.DeleteNoteAsync(noteDetail.Note.Id);
            // The list row is matched by Id, so a different object with the same note still gets
            // removed.
            Notes.Remove(Notes.FirstOrDefault(n => n.Id == noteDetail.Note.Id));
            // The silent sync swallows failures, so a failed sync does not undo or report the
            // local delete.
            await NoteSvc.SynchronizeNotesSilentAsync();
        }
    }
}
