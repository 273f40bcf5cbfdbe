/*
 * Keeps exactly one default user row available. It reads the first stored user or creates an empty
 * one, and a reset deletes every user before creating a fresh one.
 */
using NotepadApp.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
    public partial class UserService
    {
        public async Task<User> GetDefaultUserAsync()
        {
            try
            {
                var users = await _database.GetUsersAsync();
                // When several users are stored, the first one returned is used and the others are
                // ignored.
                var user = users.FirstOrDefault();

                // 如果不存在，创建默认用户
                if (user == null)
                {
                    user = new User();
                    await _database.AddUserAsync(user);
                }

                return user;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public async Task<User> ResetDefaultUserAsync()
        {
            // Every user row is deleted first, so the next call is sure to find no user and
            // creates a new empty one.
            await _database.DeleteAllUsersAsync();
            return await GetDefaultUserAsync();
        }
    }
}
