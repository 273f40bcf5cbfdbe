/*
 * Applies edits sent back from note pages. SaveNotePermission copies the four permission fields
 * from the detail view model onto the listed note with the same Id, saves it and syncs.
 * DeleteAllNotes wipes stored data, then the list. SynchronizeNotes runs a silent sync and drops
 * any exception.
 */
using NotepadApp.Models;
#pragma warning disable CS0618
using static NotepadApp.Services.NotepadWebApi;
using NotepadApp.Views;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel
    {
        public async void SaveNotePermission(NoteDetailViewModel noteDetail)
        {
            // No listed note with this Id means nothing is saved or synced.
            var note = Notes.FirstOrDefault(n => n.Id == noteDetail.Note.Id);
            if (note != null)
            {
                var detailNote = noteDetail.Note;
                note.QuickEdit = detailNote.QuickEdit;
                note.Access = detailNote.Access;
                note.Password = detailNote.Password;
                note.QuickEditPassword = detailNote.QuickEditPassword;

                await NoteSvc.UpdateNoteAsync(note);
                await NoteSvc.SynchronizeNotesSilentAsync();
            }
        }

        public async void DeleteAllNotes()
        {
            await NoteSvc.DeleteAllDataAsync();
            Notes.Clear();
        }


        public async void SynchronizeNotes()
        {
            try
            {
                await NoteSvc.SynchronizeNotesSilentAsync();
            }
            catch
            { }
        }
    }
}
