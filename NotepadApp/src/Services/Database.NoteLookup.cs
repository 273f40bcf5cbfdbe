/*
 * Note delete by Number and lookup by Id.
 */
using System;
using SQLite;
using NotepadApp.Utility;
using NotepadApp.Models;
using System.Threading.Tasks;
using System.Linq.Expressions;

namespace NotepadApp.Services
{
    public partial class Database
    {
        public async Task<bool> RemoveNote(string number)
        {
            // Deletes every row with that Number. The result is true if at least one went.
            var deleteResult = await database.Table<Note>().DeleteAsync(note => note.Number == number);

            return deleteResult > 0;
        }

        public async Task<Note> GetNoteById(int id)
        {
            return await database.Table<Note>().FirstOrDefaultAsync(note => note.Id == id);
        }
    }
}
