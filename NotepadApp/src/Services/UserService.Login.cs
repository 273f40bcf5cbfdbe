/*
 * Signs in through the web API, then merges the returned account into the local user record.
 */
using System;
using System.Threading.Tasks;
using NotepadApp.Models;
using NotepadApp.Services.Interfaces;

namespace NotepadApp.Services
{
    public partial class UserService
    {        
        public async Task<User> LoginAsync(User user)
        {
            var loggedInUser = await _webApiClient.LoginAsync(user);
            // The result is the saved local user, not the object the web API returned.
            return await GetCurrentUserAsync(loggedInUser);
        }
    }
}
