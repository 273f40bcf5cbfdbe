namespace NotepadApp.Utility
{
    /// <summary>
    /// Holds the code's hidden strings by number. Nothing here decodes them: every entry is null,
    /// and no job depends on one of these strings being right.
    /// </summary>
    public static class CrossContext
    {
        public static readonly string[] contextVar = new string[34];
    }
}
