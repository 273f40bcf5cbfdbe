/*
 * Sort keys for note lists, with Updated as the zero default.
 */
namespace NotepadApp.Common.Enums;

public enum NoteSortBy
{
    Updated = 0,
    Title
}
