/*
 * Defines the MessagingCenter message names for note actions, popup and side menu choices, sign-in
 * events, toasts and unauthorized responses. Senders and subscribers must use the same text.
 */
using NotepadApp.Models;
using NotepadApp.Services;
using NotepadApp.Utility;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace NotepadApp.ViewModels
{
    public class Messages
    {
        /// <summary>
        /// These names are for note actions. The popup-menu names below are separate keys for the
        /// same actions started from a note's popup menu.
        /// </summary>
        public const string AddNote = "AddNote";
        public const string EditNote = "EditNote";
        public const string DeleteNote = "DeleteNote";
        public const string SetNotePermission = "SetNotePermission";

        public const string PopupMenuDeleteNote = "PopupMenuDeleteNote";
        public const string PopupMenuEditNote = "PopupMenuEditNote";
        public const string PopupMenuNotePermission = "PopupMenuNotePermission";
        public const string PopupMenuShareNote = "PopupMenuShareNote";

        public const string MenuAbout = "MenuAbout";
        public const string MenuHelp = "MenuHelp";
        public const string MenuSettings = "MenuSettings";
        public const string MenuLogin = "MenuLogin";
        public const string MenuLogout = "MenuLogout";
        public const string MenuSync = "MenuSync";
        public const string MenuLoginAgain = "MenuLoginAgain";
        public const string MenuMyNotes = "MenuMyNotes";
        public const string MenuRateApp = "MenuRateApp";

        public const string Login = "Login";
        public const string Logout = "Logout";
        public const string LoginAgain = "LoginAgain";
        /// <summary>
        /// The text of Register is "RegisterAsync", not "Register". A subscriber must match this
        /// exact value.
        /// </summary>
        public const string Register = "RegisterAsync";

        public const string LoggedIn = "LoggedIn";

        public const string LongToast = "LongToast";
        public const string ShortToast = "ShortToast";
        /// <summary>
        /// Constants.Unauthorized takes its value from here, so both names send the same message.
        /// </summary>
        public const string Unauthorized = "Unauthorized";
    }
}
