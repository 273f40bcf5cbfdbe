/*
 * Note list sort keys, numbered implicitly from zero.
 */
namespace NotepadApp.Models
{
    public enum NoteSortBy
    {
        Updated,
        Title
    }
}
