/*
 * Declares remote calls where login and registration return a User, while updating a user and
 * synchronizing notes also take a token string.
 */
using NotepadApp.Common.Models;

namespace NotepadApp.Services.Interfaces
{
    public interface INotepadApiService
    {
        public Task<User> LoginAsync(User user);
        public Task<User> UpdateUserAsync(string token, User user);

        public Task<User> RegisterAsync(User user);
        public Task<SynchronizationDto> SynchronizeNotesAsync(string token, SynchronizationDto dto);
    }
}
