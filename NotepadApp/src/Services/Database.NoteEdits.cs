/*
 * Deletes and updates Note rows through the shared _database connection, turning each affected-row
 * count into a result.
 */
using System;
using System.Threading.Tasks;
using NotepadApp.Models;
using SQLite;

namespace NotepadApp.Services
{
    public partial class Database
    {
        public async Task<bool> DeleteNote(int id)
        {
            var result = await _database.Table<Note>().DeleteAsync(x => x.Id == id);
            return result > 0;
        }

        public async Task<Note> UpdateNote(Note note)
        {
            var result = await _database.UpdateAsync(note);
            // Null means no row matched the note's primary key, so nothing was changed.
            return result > 0 ? note : null;
        }
    }
}
