/*
 * Wraps one SQLite-net async connection with create, read, update and delete operations for each
 * model. InitializeDatabase must run before any other call, since the connection field stays null
 * until then; the registered singleton keeps one connection for the app. Add and update return the
 * same object on success or null when no row was affected, and deletes return a success flag or a
 * row count.
 */
using NotepadApp.Common.Interfaces;
using NotepadApp.Common.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace NotepadApp.Common.Implementations;

public class SQLiteDBService : ISQLiteDBService
{
    /// <summary>
    /// Null until InitializeDatabase runs.
    /// </summary>
    public SQLiteAsyncConnection _sqlitedb;
    bool _isInitialized;

    /// <summary>
    /// Repeat calls return at once. The second constructor argument stores DateTime values as
    /// ticks. Each table is created if missing, with new model columns added to existing tables,
    /// and Wait blocks the caller until all seven are ready.
    /// </summary>
    public void InitializeDatabase(string filePath)
    {
        if (_isInitialized) return;

        _sqlitedb = new SQLiteAsyncConnection(filePath, true);
        _sqlitedb.CreateTableAsync<User>().Wait();
        _sqlitedb.CreateTableAsync<Note>().Wait();
        _sqlitedb.CreateTableAsync<RecycleNote>().Wait();
        _sqlitedb.CreateTableAsync<Comment>().Wait();
        _sqlitedb.CreateTableAsync<Label>().Wait();
        _sqlitedb.CreateTableAsync<NoteLabel>().Wait();
        _sqlitedb.CreateTableAsync<LocalProfile>().Wait();
        // Set only after every table exists, so an exception partway through leaves the service
        // uninitialized and a later call retries.
        _isInitialized = true;
    }

    public async Task<Note> AddNoteAsync(Note note)
    {
        // On success SQLite-net has written the generated Id back into note, so the returned
        // object can be used for later updates.
        return await _sqlitedb.InsertAsync(note) > 0 ? note : null;
    }

    public async Task<Note> UpdateNoteAsync(Note note)
    {
        // Matches by primary key; a note with Id 0 or with a removed row updates nothing and
        // returns null.
        return await _sqlitedb.UpdateAsync(note) > 0 ? note : null;
    }

    public async Task<bool> DeleteNoteAsync(int id)
    {
        return await _sqlitedb.Table<Note>().DeleteAsync(n => n.Id == id) > 0;
    }

    public async Task<bool> DeleteNoteAsync(string number)
    {
        // Deletes every note with that Number and reports true if at least one was removed.
        return await _sqlitedb.Table<Note>().DeleteAsync(n => n.Number == number) > 0;
    }

    public async Task<Note> GetNoteAsync(int id)
    {
        return await _sqlitedb.Table<Note>().FirstOrDefaultAsync(n => n.Id == id);
    }

    public async Task<Note> GetNoteAsync(string number)
    {
        // Returns the first match, or null when no note has that Number.
        return await _sqlitedb.Table<Note>().FirstOrDefaultAsync(n => n.Number == number);
    }

    public async Task<List<Note>> GetNotesAsync()
    {
        return await _sqlitedb.Table<Note>().ToListAsync();
    }

    public async Task<int> DeleteAllNotesAsync()
    {
        return await _sqlitedb.DeleteAllAsync<Note>();
    }

    public async Task<List<User>> GetUsersAsync()
    {
        return await _sqlitedb.Table<User>().ToListAsync();
    }

    public async Task<User> AddUserAsync(User user)
    {
        return await _sqlitedb.InsertAsync(user) > 0 ? user : null;
    }

    public async Task<User> UpdateUserAsync(User user)
    {
        return await _sqlitedb.UpdateAsync(user) > 0 ? user : null;
    }

    public async Task<int> DeleteAllUsersAsync()
    {
        return await _sqlitedb.DeleteAllAsync<User>();
    }

    public async Task<RecycleNote> AddRecycleNoteAsync(RecycleNote recycleNote)
    {
        return await _sqlitedb.InsertAsync(recycleNote) > 0 ? recycleNote : null;
    }

    public async Task<RecycleNote> UpdateRecycleNoteAsync(RecycleNote recycleNote)
    {
        return await _sqlitedb.UpdateAsync(recycleNote) > 0 ? recycleNote : null;
    }

    public async Task<bool> DeleteRecycleNoteAsync(int id)
    {
        return await _sqlitedb.Table<RecycleNote>().DeleteAsync(n => n.Id == id) > 0;
    }

    public async Task<RecycleNote> GetRecycleNoteAsync(int id)
    {
        return await _sqlitedb.Table<RecycleNote>().FirstOrDefaultAsync(n => n.Id == id);
    }

    public async Task<List<RecycleNote>> GetRecycleNotesAsync()
    {
        return await _sqlitedb.Table<RecycleNote>().ToListAsync();
    }

    public async Task<int> DeleteAllRecycleNotesAsync()
    {
        return await _sqlitedb.DeleteAllAsync<RecycleNote>();
    }

    public async Task<List<LocalProfile>> GetLocalProfilesAsync()
    {
        return await _sqlitedb.Table<LocalProfile>().ToListAsync();
    }

    public async Task<LocalProfile> AddLocalProfileAsync(LocalProfile profile)
    {
        return await _sqlitedb.InsertAsync(profile) > 0 ? profile : null;
    }

    public async Task<LocalProfile> UpdateLocalProfileAsync(LocalProfile profile)
    {
        return await _sqlitedb.UpdateAsync(profile) > 0 ? profile : null;
    }

    public async Task<int> DeleteLocalProfileAsync(LocalProfile profile)
    {
        // Deletes by the Uuid primary key and returns the number of rows removed.
        return await _sqlitedb.DeleteAsync(profile);
    }

    public async Task<int> DeleteLocalProfilesAsync()
    {
        return await _sqlitedb.DeleteAllAsync<LocalProfile>();
    }
}
