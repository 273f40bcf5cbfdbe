/*
 * Fixed English strings for the logout confirmation: its title, message and two button labels.
 */
namespace NotepadApp.Resource
{
    public static class Language
    {
        public const string WARNING = "Warning";
        public const string LOGOUT_NOTICE = "The notes on this device will be removed. Log out?";
        public const string CONFIRM = "Confirm";
        public const string CANCEL = "Cancel";
    }
}
