namespace NotepadApp
{
    /// <summary>
    /// The messages the notes page subscribes to, each the string its sender sends: the note popup
    /// menu's items, the menu rows and the notes view model's load results.
    /// </summary>
    public static class MessageconstantsStrings
    {
        public const string DeleteItem = "NotesPopupMenu: DeleteItem";
        public const string ShareItem = "NotesPopupMenu: ShareItem";
        public const string BookmarkItem = "NotesPopupMenu: BookmarkItem";
        public const string ColorsItem = "NotesPopupMenu: NotesColorsChanged";

        public const string RefreshNotes = ConstantValues.MSG_OPEN_MY_NOTES;
        public const string OpenLoginPage = ConstantValues.MSG_OPEN_LOGIN_PAGE;
        public const string SyncNotes = ConstantValues.MSG_SYNC_DATA;
        public const string OpenSettings = ConstantValues.MSG_GO_TO_SETTINGS_PAGE;
        public const string OpenAbout = ConstantValues.MSG_OPEN_ABOUT_PAGE;
        public const string Logout = ConstantValues.MSG_LOGOUT;
        public const string RateApp = ConstantValues.MSG_RATE_APP;

        public const string FinishedGettingNotes = ViewModels.Constants.FinishedGettingNotes;
        public const string LoadNotesFailed = ViewModels.Constants.Unsuccessful;
        public const string Unauthorized = ViewModels.Constants.Unauthorized;
    }
}
