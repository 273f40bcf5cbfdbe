/*
 * Declares user account and local-profile operations: login, registration, default-user handling,
 * and tracking of app rating and the intro.
 */
using NotepadApp.Common.Enums;
using NotepadApp.Common.Models;

namespace NotepadApp.Services.Interfaces
{
    public interface IUserService
    {
        public Task<User> LoginAsync(User userDto);
        public Task<User> RegisterAsync(User userDto);
        public Task<User> GetDefaultUserAsync();
        /// <summary>
        /// This is the only member here that returns its value directly rather than as a Task.
        /// </summary>
        public User GetDefaultUser();
        public Task<User> ResetDefaultUserAsync();
        public Task UpdateUserAsync(User user);
        public Task<LocalProfile> GetLocalProfile();
        public Task LogRateAppAction(RateAppAction action);
        public Task AppLaunchCount();
        public Task<bool> PromptRateApp();
        public Task FinishAppIntro();
        public Task ResetLocalProfile();
    }
}
