/*
 * Deletes every LocalProfile row through the class's shared async SQLite connection.
 */
using System;
using SQLite;
using Xamarin.Forms;
using NotepadApp.Persistence;
using System.Threading.Tasks;
using NotepadApp.Models;

namespace NotepadApp.Services
{
    public partial class Database
    {
        /// <summary>
        /// Returns the count of deleted rows, zero when the table is already empty.
        /// </summary>
        public async Task<int> DeleteAllLocalProfilesAsync()
        {
            return await this._connection.DeleteAllAsync<LocalProfile>();
        }
    }
}
