/*
 * UserService manages the local user and profile rows and talks to the web API for login,
 * registration and profile updates. Its collaborators come from DependencyService.
 */
using NotepadApp.Models;
using System.Net.Http;
using System.Linq;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Newtonsoft.Json;
using NotepadApp.ViewModels;
using NotepadApp.Common.Interfaces;
using NotepadApp.Services.Interfaces;

namespace NotepadApp.Services
{
    public partial class UserService : IUserService
    {
        /// <summary>
        /// These properties are resolved again on every access rather than being stored.
        /// </summary>
        ISQLiteDBService _database => DependencyService.Get<ISQLiteDBService>();
        INotepadApiService _webApiClient => DependencyService.Get<INotepadApiService>();

        public User GetDefaultUser()
        {
            // This runs the async method on the thread pool and blocks the caller until it
            // finishes. It gives null when GetDefaultUserAsync fails.
            var result = Task.Run(() => GetDefaultUserAsync());

            return result.Result;
        }
    }
}
