/*
 * Clears all stored users, and inserts or updates recycled notes, handing back the note only when
 * the store reports at least one affected row.
 */
using System;
using System.Threading.Tasks;
using NotepadApp.Models;
using NotepadApp.Utility;
using Color = Xamarin.Forms.Color;

namespace NotepadApp.Services
{
    public partial class Database
    {
        public async Task<int> PurgeUsers()
        {
            return await db.DeleteAllAsync<User>();
        }

        public async Task<RecycleNote> AddRecycleNoteAsync(RecycleNote note)
        {
            int result = await db.InsertAsync(note);

            // A zero count means nothing was written, so callers get null instead of the note.
            if (result > 0)
                return note;

            return null;
        }

        public async Task<RecycleNote> UpdateRecycleNoteAsync(RecycleNote note)
        {
            int result = await db.UpdateAsync(note);

            // Zero affected rows also yields null here, so a null result means the update changed
            // nothing.
            if (result > 0)
                return note;

            return null;
        }
    }
}
