/*
 * Holds icon text names used with the Font Awesome icon font.
 */
namespace NotepadApp.Utility
{
    public static class FontAwesomeUtil
    {
        public const string Notes = "Notes";
    }
}
