/*
 * What others may do with a note, ordered from Readonly to Edit.
 */
namespace NotepadApp.Models
{
    public enum NotePermission
    {
        Readonly = 1,
        Comment = 2,
        Edit = 3
    }
}
