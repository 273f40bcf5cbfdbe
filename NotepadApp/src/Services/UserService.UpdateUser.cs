/*
 * Saves a user profile locally and, for an account that is not local, also sends it to the web API
 * with a Windows time-zone id.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.Views;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using TZConvert = TimeZoneConverter.TZConvert;

namespace NotepadApp.Services
{
    public partial class UserService
    {
        #region Private Methods

        public async Task UpdateUserAsync(User profile)
        {
            // The local save always happens first and keeps the IANA zone. The server call follows
            // only for accounts that are not local.
            await _database.UpdateUserAsync(profile);

            if(!profile.IsLocalUser)
            {
                // The conversion is applied to the clone, not to the profile that was just saved
                // locally, so the two zone formats stay apart.
                var new_profile = profile.Clone();
                string windows_timezone;
                if(TZConvert.TryIanaToWindows(new_profile.TimeZone, out windows_timezone))
                {
                    new_profile.TimeZone = windows_timezone;
                }

                // The request is authorized with the ApiToken taken from the profile itself.
                await _webApiClient.UpdateUserAsync(new_profile.ApiToken, new_profile);
            }
        }
        #endregion
    }
}
