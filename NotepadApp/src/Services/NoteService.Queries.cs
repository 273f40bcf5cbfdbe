/*
 * Pass-throughs that return the database results unchanged.
 */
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
            return await database.DeleteAllNotesAsync();
        }

        public async Task<Note> GetNoteAsync(int id)
        {
            return await database.GetNoteAsync(id);
        }

        public async Task<List<Note>> GetNotesAsync()
        {
            return await database.GetNotesAsync();
        }
    }
}
