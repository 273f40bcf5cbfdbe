/*
 * Reads or deletes one RecycleNote row by Id through the shared _database SQLite connection.
 */
using System;
using System.Threading.Tasks;
using SQLite;
using NotepadApp.Models;
using Xamarin.Essentials;
using System.Linq;
using NotepadApp.Views;

namespace NotepadApp.Services
{
    public partial class Database
    {
        public async Task<RecycleNote> GetRecycleNoteAsync(int id)
        {
            // Returns null when no row has this Id.
            return await _database.Table<RecycleNote>().FirstOrDefaultAsync(note => note.Id == id);
        }

        public async Task<bool> DeleteRecycleNotesAsync(int id)
        {
            // True only when at least one matching row was deleted.
            return await _database.Table<RecycleNote>().DeleteAsync(note => note.Id == id) > 0;
        }
    }
}
