/*
 * Wraps the shared SQLite connection to update and delete stored LocalProfile rows.
 */
using System;
using SQLite;
using System.Threading.Tasks;
using NotepadApp.Models;
using NotepadApp.Utility;

namespace NotepadApp.Services
{
    public partial class Database
    {
		public async Task<LocalProfile> UpdateLocalProfileAsync(LocalProfile profile)
		{
			// Zero updated rows means no stored row matched, so null replaces the profile.
			return await _connection.UpdateAsync(profile) > 0 ? profile : null;
		}

		public async Task<int> DeleteLocalProfileAsync(LocalProfile profile)
		{
			return await _connection.DeleteAsync(profile);
		}

		public async Task<int> DeleteLocalProfilesAsync()
		{
			// With no filter, removes every LocalProfile row and returns the count.
			return await _connection.Table<LocalProfile>().DeleteAsync();
		}
	}
}
