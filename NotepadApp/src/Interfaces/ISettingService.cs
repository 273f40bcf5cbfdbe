/*
 * Declares read-write settings for login state, a token and a user id.
 */
namespace NotepadApp.Interfaces
{
    public interface ISettingService
    {
        bool IsLoggedIn { get; set; }

        string Token { get; set; }

        string UserId { get; set; }
    }
}
