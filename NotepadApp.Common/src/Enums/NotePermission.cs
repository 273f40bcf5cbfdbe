/*
 * Numbered from 1, leaving zero outside the defined permissions.
 */
namespace NotepadApp.Common.Enums;

public enum NotePermission
{
    Readonly = 1,
    Comment = 2,
    Edit = 3
}
