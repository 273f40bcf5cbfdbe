/*
 * Holds the menu row titles and their messages. Each MSG value is a compile-time alias of a
 * Messages constant, so changing a Messages string changes these too. MessageconstantsStrings
 * builds on these aliases in turn, so the menu, the senders and the subscribers all share one
 * string per message.
 */
namespace NotepadApp
{
    /// <summary>
    /// Menu titles and the messages the menu rows send; the message names are those of Messages.
    /// </summary>
    public static class ConstantValues
    {
        public const string TITLE_MY_NOTES = "My Notes";
        public const string TITLE_LOGIN = "Login";
        public const string TITLE_SYNC_DATA = "Sync";
        public const string TITLE_SETTINGS = "Settings";
        public const string TITLE_ABOUT = "About";
        public const string TITLE_LOGOUT = "Logout";
        public const string TITLE_RATE_APP = "Rate App";

        public const string MSG_OPEN_MY_NOTES = ViewModels.Messages.MenuMyNotes;
        public const string MSG_OPEN_LOGIN_PAGE = ViewModels.Messages.MenuLogin;
        public const string MSG_SYNC_DATA = ViewModels.Messages.MenuSync;
        public const string MSG_GO_TO_SETTINGS_PAGE = ViewModels.Messages.MenuSettings;
        public const string MSG_OPEN_ABOUT_PAGE = ViewModels.Messages.MenuAbout;
        public const string MSG_LOGOUT = ViewModels.Messages.MenuLogout;
        public const string MSG_RATE_APP = ViewModels.Messages.MenuRateApp;

        /// <summary>
        /// Sign-in and sign-out are signalled through the LoggedIn and Logout messages, not through
        /// any menu row.
        /// </summary>
        public const string MSG_SIGNED_IN = ViewModels.Messages.LoggedIn;
        public const string MSG_SIGNED_OUT = ViewModels.Messages.Logout;
    }
}
