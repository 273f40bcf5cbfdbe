/*
 * Comment setting for a user, with Enabled as the zero default.
 */
namespace NotepadApp.Models
{
    public enum UserCommentOption
    {
        Enabled = 0,
        Disabled = 1
    }
}
