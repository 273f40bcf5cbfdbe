/*
 * Registers a new account through the web API and then stores the returned account as the local
 * user.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NotepadApp.Views;
using NotepadApp.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net.Http.Headers;
using TimeZoneConverter;

namespace NotepadApp.Services
{
    public partial class UserService
    {
        public async Task<User> RegisterAsync(User newUser)
        {
            // The server expects a Windows time-zone id. An IANA id such as "Europe/Berlin" is
            // converted first, and an id that cannot be converted is sent as given.
            if (TZConvert.TryIanaToWindows(newUser.TimeZone, out var windowsTimeZone))
            {
                // This changes the caller's User object as well as the request.
                newUser.TimeZone = windowsTimeZone;
            }

            var registeredUser = await _webApiClient.RegisterAsync(newUser);

            // GetCurrentUserAsync converts the zone back to IANA when it saves the returned user
            // locally.
            return await GetCurrentUserAsync(registeredUser);
        }
    }
}
