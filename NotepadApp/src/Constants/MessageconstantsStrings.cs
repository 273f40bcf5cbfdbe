namespace NotepadApp
{
    /// <summary>
    /// The messages the notes page subscribes to, each the string its sender sends: the note popup
    /// menu's items, the menu rows and the notes view model's load results.
    /// </summary>
    public static class MessageconstantsStrings
    {
        public const string DeleteItem = "NotesPopupMenu: DeleteItem";
        public const string DisplayItemDetail = "NotesPopupMenu: ShareItem";
        public const string RenameItem = "NotesPopupMenu: BookmarkItem";
        public const string DisplayMenu = "NotesPopupMenu: NotesColorsChanged";

        public const string RefreshNotes = ConstantValues.MSG_OPEN_MY_NOTES_TITLE;
        public const string OpenMenuPage = ConstantValues.MSG_OPEN_LOGIN_PAGE;
        public const string ShowMenu = ConstantValues.MSG_SYNC_DATA_TITLE;
        public const string OpenSettings = ConstantValues.MSG_GO_TO_SETTINGS_PAGE;
        public const string OpenAbout = ConstantValues.MSG_OPEN_ABOUT_PAGE_TITLE;
        public const string ExitApplication = ConstantValues.MSG_SIGNED_OUT_TITLE;
        public const string ChangeSortOrder = ConstantValues.MSG_RATE_APP_TITLE;

        public const string TriggerNoteContextSearch = ViewModels.Constants.FinishedGettingNotes;
        public const string TriggerNoteContextWebSearch = ViewModels.Constants.Unsuccessful;
        public const string AddNote = ViewModels.Constants.Unauthorized;
    }
}
