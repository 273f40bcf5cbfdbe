/*
 * Copies the account fields returned by the web API onto the single local user record and saves
 * that record.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using System;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
    public partial class UserService
    {
        public async Task<User> GetCurrentUserAsync(User webUser)
        {
            // The local record is fetched, or created if none exists, so an account is always
            // stored in the same one row.
            var settingsUser = await GetDefaultUserAsync();
            settingsUser.Email = webUser.Email;
            settingsUser.Number = webUser.Number;
            // The server sends Windows time-zone ids and the device keeps IANA ids. For example,
            // "Pacific Standard Time" is stored as "America/Los_Angeles". An id that cannot be
            // converted is stored unchanged.
            settingsUser.TimeZone = TimeZoneConverter.TZConvert.TryWindowsToIana(webUser.TimeZone, out string ianaTimeZone) ? ianaTimeZone : webUser.TimeZone;
            settingsUser.DefaultNoteAccess = webUser.DefaultNoteAccess;
            settingsUser.ApiToken = webUser.ApiToken;
            settingsUser.ApiTokenExpiration = webUser.ApiTokenExpiration;

            return await _database.UpdateUserAsync(settingsUser);
        }
    }
}
