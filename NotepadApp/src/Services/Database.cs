/*
 * Opens the SQLite file at App.SQLiteDbPath and makes sure every table exists, then adds, updates
 * and deletes notes.
 */
using System;
using System.Threading.Tasks;
using SQLite;
using NotepadApp.Models;

namespace NotepadApp.Services
{
    public partial class Database
    {
        SQLiteAsyncConnection _database;

        public Database()
        {
            _database = new SQLiteAsyncConnection(App.SQLiteDbPath);
            // Each Wait blocks the constructor until the table exists, so no method can run
            // against a missing table.
            _database.CreateTableAsync<User>().Wait();
            _database.CreateTableAsync<LocalProfile>().Wait();
            _database.CreateTableAsync<Note>().Wait();
            _database.CreateTableAsync<RecycleNote>().Wait();
            _database.CreateTableAsync<Comment>().Wait();
            _database.CreateTableAsync<Label>().Wait();
            _database.CreateTableAsync<NoteLabel>().Wait();
        }

        public async Task<Note> AddNoteAsync(Note note)
        {
            // The result of InsertAsync is not checked; the note is returned as passed.
            await _database.InsertAsync(note);
            return note;
        }

        public async Task<Note> UpdateNoteAsync(Note note)
        {
            // Every update through this method sets DeviceId to -1 before saving.
            note.DeviceId = -1;
            await _database.UpdateAsync(note);
            return note;
        }

        public async Task<bool> DeleteNoteAsync(int id)
        {
            // Deletes by primary key and reports true even when no row had that id.
            await _database.DeleteAsync<Note>(id);
            return true;
        }
                        
    }
}
