/*
 * Two-way switch for user comments; the implicit default value is Enabled.
 */
namespace NotepadApp.Common.Enums;

public enum UserCommentOption
{
    Enabled,
    Disabled,
}
