/*
 * Note visibility levels, starting at 1 so zero marks an unset value.
 */
namespace NotepadApp.Models
{
    public enum NoteAccess
    {
        Private = 1,
        Public = 2,
        PasswordProtected = 3
    }
}
