/*
 * Saves edited notes with a fresh UTC update time. Before deleting a note, it keeps a copy in the
 * recycle store that records when it was deleted.
 */
using System;
using System.Threading.Tasks;

using SQLite;

using NotepadApp.Models;
using Xamarin.Essentials;

namespace NotepadApp.Services
{
    public partial class NoteService
    {
        public async Task<Note> UpdateNoteAsync(Note note)
        {
            // The timestamp is set before the save, so the stored row always carries the time of
            // this update.
            note.DateUpdated = DateTime.UtcNow;
            return await database.UpdateNoteAsync(note);
        }

        public async Task<bool> DeleteNoteAsync(int key)
        {
            var note = await database.GetNoteAsync(key);
            // The recycle copy is built from the stored note, not from the caller's data. It is
            // written before the delete.
            var recycleNote = new RecycleNote(note)
            {
                DateDeleted = DateTime.UtcNow
            };

            // Because this runs first, a failed delete leaves the note in both stores.
            await database.AddRecycleNoteAsync(recycleNote);

            return await database.DeleteNoteAsync(key);
        }
    }
}
