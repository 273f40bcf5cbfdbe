/*
 * Exposes the login flag, auth token and user id as properties backed by Preferences, so each get
 * or set reads or writes the stored value directly.
 */
using NotepadApp.Interfaces;

namespace NotepadApp.Services
{
    public class SettingService : ISettingService
    {
        private const string IsLoggedInKey = "IsLoggedInKey";
        private const string AuthTokenKey = "AuthTokenKey";
        private const string UserIdKey = "UserIdKey";

        public bool IsLoggedIn
        {
            // Gives false when nothing has been stored yet.
            get { return Preferences.Get(IsLoggedInKey, false); }
            set { Preferences.Set(IsLoggedInKey, value); }
        }

        public string Token
        {
            // Gives null until a token has been set.
            get { return Preferences.Get(AuthTokenKey, null); }
            set { Preferences.Set(AuthTokenKey, value); }
        }

        public string UserId
        {
            // Gives null until a user id has been set.
            get { return Preferences.Get(UserIdKey, null); }
            set { Preferences.Set(UserIdKey, value); }
        }
    }
}
