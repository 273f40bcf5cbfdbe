/*
 * Reads and clears recycled notes, and reads and adds local profiles, all through the shared async
 * SQLite connection `database`; only adding a profile notifies listeners.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Linq;
using NotepadApp.Models;

namespace NotepadApp.Services
{
    public partial class Database
    {
        public async Task<List<RecycleNote>> GetAllManualErase()
        {
            return await database.Table<RecycleNote>().ToListAsync();
        }

        public async Task<int> DeleteAllErase()
        {
            // Returns the number of rows removed, so zero means the table was already empty.
            return await database.DeleteAllAsync<RecycleNote>();
        }

        public async Task<List<LocalProfile>> GetAllProfiles()
        {
            return await database.Table<LocalProfile>().ToListAsync();
        }

        public async Task<LocalProfile> AddProfile(LocalProfile profileObj)
        {
            await database.InsertAsync(profileObj);
            // Raised only after the insert is awaited, so handlers can read the new row; with no
            // handler attached it is skipped.
            rebackEvent?.Invoke();
            return profileObj;
        }
    }
}
