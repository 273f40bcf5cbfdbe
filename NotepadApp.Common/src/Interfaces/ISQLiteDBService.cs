/*
 * Asynchronous storage contract for notes, users, recycle notes and local profiles, plus a
 * synchronous InitializeDatabase that takes a database file path. Add and update calls return an
 * object of the same type they were given. Each of the four kinds has a list call and a
 * bulk-delete call.
 */
namespace NotepadApp.Common.Interfaces;
using Models;
public interface ISQLiteDBService
{
    void InitializeDatabase(string filePath);
    Task<Note> AddNoteAsync(Note note);
    Task<Note> UpdateNoteAsync(Note note);
    /// <summary>
    /// Notes can be deleted or fetched either by int id or by string number.
    /// </summary>
    Task<bool> DeleteNoteAsync(int id);
    Task<bool> DeleteNoteAsync(string number);
    Task<Note> GetNoteAsync(int id);
    Task<Note> GetNoteAsync(string number);
    Task<List<Note>> GetNotesAsync();
    /// <summary>
    /// Bulk deletes return an int, while single note and recycle-note deletes return a bool.
    /// </summary>
    Task<int> DeleteAllNotesAsync();
    Task<List<User>> GetUsersAsync();
    Task<User> AddUserAsync(User user);
    Task<User> UpdateUserAsync(User user);
    Task<int> DeleteAllUsersAsync();
    Task<RecycleNote> AddRecycleNoteAsync(RecycleNote recycleNote);
    Task<RecycleNote> UpdateRecycleNoteAsync(RecycleNote recycleNote);
    Task<bool> DeleteRecycleNoteAsync(int id);
    Task<RecycleNote> GetRecycleNoteAsync(int id);
    Task<List<RecycleNote>> GetRecycleNotesAsync();
    Task<int> DeleteAllRecycleNotesAsync();
    Task<List<LocalProfile>> GetLocalProfilesAsync();
    Task<LocalProfile> AddLocalProfileAsync(LocalProfile profile);
    Task<LocalProfile> UpdateLocalProfileAsync(LocalProfile profile);
    /// <summary>
    /// Unlike the other single deletes, this takes the whole profile and returns an int.
    /// </summary>
    Task<int> DeleteLocalProfileAsync(LocalProfile profile);
    Task<int> DeleteLocalProfilesAsync();
}
