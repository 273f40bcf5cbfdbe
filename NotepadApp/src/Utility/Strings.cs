/*
 * Holds fixed English labels for notes, access levels and note actions. DateUpdatedText is a
 * format string that takes one argument.
 */
namespace NotepadApp
{
    public static class Strings
    {
        public const string Note = "Note";
        public const string Public = "Public";
        public const string Private = "Private";
        /// <summary>
        /// This is the display text for a password-protected note.
        /// </summary>
        public const string PasswordProtected = "Password Protected";
        public const string Edit = "Edit";
        public const string Delete = "Delete";
        /// <summary>
        /// Ends the note's information line that NoteDisplayConverter opens.
        /// </summary>
        public const string DateUpdatedText = " | Updated: {0}</div>";
    }
}
