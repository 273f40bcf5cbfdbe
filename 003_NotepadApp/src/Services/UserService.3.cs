using System;
using System.Threading.Tasks;
using NotepadApp.Database;
using NotepadApp.Models;
using NotepadApp.Services.Interfaces;

namespace NotepadApp.Services
{
    public partial class UserService
    {        
        private async Task<User> GetUserPayload()
        {
            var user = await DatabaseService.Instance.GetUser();
            return user;
        }

        private async Task<User> LoginUser(User user)
        {
            var loggedInUser = await _apiService.LoginAsync(user);
            return await SaveUserAsync(loggedInUser);
        }
    }
}
