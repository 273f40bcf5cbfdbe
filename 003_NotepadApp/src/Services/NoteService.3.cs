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
            note.DateUpdated = DateTime.UtcNow;
            return await _database.UpdateNoteAsync(note);
        }

        public async Task<bool> DeleteNoteAsync(int key)
        {
            var note = await _database.GetNoteAsync(key);
            var recycleNote = new RecycleNote(note)
            {
                DateDeleted = DateTime.UtcNow
            };

            await _database.AddRecycleNoteAsync(recycleNote);

            return await _database.DeleteNoteAsync(key);
        }
    }
}
