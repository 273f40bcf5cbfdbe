using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NotepadApp.Models;

namespace NotepadApp.Services
{
    public partial class NoteService
    {
        public async Task<int> DeleteAllNotesAsync()
        {
            return await _database.DeleteAllNotesAsync();
        }

        public async Task<Note> GetNoteAsync(int id)
        {
            return await _database.GetNoteAsync(id);
        }

        public async Task<List<Note>> GetNotesAsync()
        {
            return await _database.GetNotesAsync();
        }
    }
}
