/*
 * Side menu is MenuPage; content is NotesPage inside a NavigationPage.
 */
using Xamarin.Forms;

namespace NotepadApp.Views
{
    public class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            Master = new MenuPage();
            Detail = new NavigationPage(new NotesPage());
        }
    }
}
