using SQLite;
using NotepadApp.Models;
using Newtonsoft.Json;
using NotepadApp.Utility;
using System;
using TimeZoneConverter;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using NotepadApp.Views;

namespace NotepadApp.Services
{
    public partial class NoteService
    {
        /// <summary>
        /// Delete all notes from database, including the Recycle table.
        /// </summary>
        public async Task DeleteAllDataAsync()
        {
            await database.DeleteAllNotesAsync();
            await DeleteAllRecycleNotesAsync();
        }
        /// <summary>
        /// Delete all notes in the Recycle table.
        /// </summary>
        public async Task DeleteAllRecycleNotesAsync()
        {
            await database.DeleteAllRecycleNotesAsync();
        }
    }
}
