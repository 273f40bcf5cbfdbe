/*
 * Main-menu entry kinds, numbered implicitly from zero in declared order.
 */
namespace NotepadApp.Models
{
    public enum MenuItemType
    {
        MyNotes,
        Settings,
        About,
        Help,
        Login,
        Sync,
        Logout,
        RateApp
    }
}
