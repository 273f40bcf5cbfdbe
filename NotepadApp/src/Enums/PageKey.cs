/*
 * Keys that INavigationService methods take to choose which page or popup to show; each member has
 * an explicit number from 0 to 15, with none skipped.
 */
namespace NotepadApp.Enums
{
    public enum PageKey 
    {
            Login = 0,
            Main = 1,
            Notes = 2,
            NoteEdit = 3,
            NoteDetail = 4,
            NoteSharing = 5,
            NotePopupMenu = 6,
            Permission = 7,
            Settings = 8,
            About = 9,
            Help = 10,
            LoginAgain = 11,
            Menu = 12,
            Rate = 13,
            Recaptcha = 14,
            NotePermission = 15,
           
    }
}
