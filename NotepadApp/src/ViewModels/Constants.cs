namespace NotepadApp.ViewModels
{
    /// <summary>
    /// The messages the notes view model sends after loading notes, and their texts.
    /// </summary>
    public static class Constants
    {
        public const string FinishedGettingNotes = "FinishedGettingNotes";
        public const string Unsuccessful = "Unsuccessful";
        public const string Unauthorized = Messages.Unauthorized;

        public const string EmptyString = "";
        public const string NoInternet = "No internet connection, try again";
        public const string ServerError = "The server had a problem, try again later";
        public const string BadRequestException = "Could not synchronize your notes";
        public const string AspServerErrMessage = "An error has occurred.";
    }
}
