/*
 * Names the menu entries, each pinned to an explicit integer value.
 */
namespace NotepadApp.Enums
{
    public enum MenuItemType
    {
        MyNotes = 0,
        Settings = 1,
        About = 2,
        Help = 3,
        Login = 4,
        LoginAgain = 5,
        Sync = 6,
        Logout = 7,
        RateApp = 8
    }
}
