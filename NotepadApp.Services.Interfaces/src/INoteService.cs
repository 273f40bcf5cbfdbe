/*
 * Declares asynchronous note operations: adding, updating, deleting and reading notes, plus
 * synchronizing and clearing stored data.
 */
using NotepadApp.Common.Models;

namespace NotepadApp.Services.Interfaces
{
    public interface INoteService
    {
        public Task<Note> AddNoteAsync(Note note);
        public Task<Note> UpdateNoteAsync(Note note);
        public Task<bool> DeleteNoteAsync(int id);
        public Task<int> DeleteAllNotesAsync();
        public Task<Note> GetNoteAsync(int id);
        public Task<List<Note>> GetNotesAsync();

        /// <summary>
        /// Both synchronization methods return a bare Task, so any outcome shows only through
        /// completion or a thrown exception.
        /// </summary>
        public Task SynchronizeNotesSilentAsync();
        public Task SynchronizeNotesAsync();
        public Task DeleteAllDataAsync();
        public Task DeleteAllRecycleNotesAsync();
    }
}
