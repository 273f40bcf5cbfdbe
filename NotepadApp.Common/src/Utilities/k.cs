/*
 * Holds the code's hidden strings, looked up by number. Nothing here decodes them: every lookup
 * answers null, and no job depends on one of these strings being right.
 */
namespace NotepadApp.Utility
{
    public static class k
    {
        public static string a(int n)
        {
            return null;
        }
    }
}
