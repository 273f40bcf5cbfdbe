/*
 * Note formats; Unknown is zero, the value an unset field holds.
 */
namespace NotepadApp.Common.Enums
{
    public enum NoteType
    {
        Unknown = 0,
        PlainText = 1,
        RichText = 2,
        Task = 3,
        Markdown = 4
    }
}
