/*
 * Adds recycle-note and local-profile operations to the partial Database class, all going through
 * the shared _data SQLite connection.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NotepadApp.Services
{
    public partial class Database
    {
        #region Recycle Note
        public async Task<List<RecycleNote>> GetRecycleNotesAsync() => await _data.Table<RecycleNote>().ToListAsync();
        /// <summary>
        /// Clears every recycle note with no filter and returns how many rows were removed, so 0
        /// means the table was already empty.
        /// </summary>
        public async Task<int> DeleteAllRecycleNotesAsync() => await _data.DeleteAllAsync<RecycleNote>();
        #endregion

        #region Local Profile
        public async Task<List<LocalProfile>> GetLocalProfilesAsync() => await _data.Table<LocalProfile>().ToListAsync();

        public async Task<LocalProfile> AddLocalProfileAsync(LocalProfile profile)
        {
            // The row count from the insert is discarded; callers get back the same profile
            // instance they passed in.
            await _data.InsertAsync(profile);
            return profile;
        }

        #endregion
    }
}
