/*
 * Starts at 1, so zero is free to mean unset in User.
 */
namespace NotepadApp.Common.Enums;

public enum NoteAccess
{
    Private = 1,
    Public = 2,
    PasswordProtected = 3
}
