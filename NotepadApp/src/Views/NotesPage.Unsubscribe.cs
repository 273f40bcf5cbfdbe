/*
 * Removes the page's messaging in three parts: the view model's own subscriptions, the side menu's
 * when the root MainPage has a MenuPage as Master, and this page's own. The type pairs mirror
 * SubscribeMessages: four popup-menu, seven side-menu and three view-model messages.
 */
using NotepadApp.Models;
using NotepadApp.ViewModels;
using Xamarin.Forms;

namespace NotepadApp.Views
{
    public partial class NotesPage : ContentPage
    {
        private void UnsubscribeMessages()
        {
            ViewModel.UnsubscribeMessages();
            // Any other root page or Master makes the casts give null, and the menu step is
            // skipped.
            MainPage mainPage = Application.Current.MainPage as MainPage;
            MenuPage menuPage = mainPage?.Master as MenuPage;
            menuPage?.UnsubscribeMessages();
            // MessagingCenter keys each subscription by message name and by sender and argument
            // types, so every call must repeat the types used when subscribing.
            MessagingCenter.Unsubscribe<NotesPopupMenu, Note>(this, "NotesPopupMenuMessage1");
            MessagingCenter.Unsubscribe<NotesPopupMenu, Note>(this, "NotesPopupMenuMessage2");
            MessagingCenter.Unsubscribe<NotesPopupMenu, Note>(this, "NotesPopupMenuMessage3");
            MessagingCenter.Unsubscribe<NotesPopupMenu, Note>(this, "NotesPopupMenuMessage4");
            MessagingCenter.Unsubscribe<MenuPage>(this, "MenuPageMessage1");
            MessagingCenter.Unsubscribe<MenuPage>(this, "MenuPageMessage2");
            MessagingCenter.Unsubscribe<MenuPage>(this, "MenuPageMessage3");
            MessagingCenter.Unsubscribe<MenuPage>(this, "MenuPageMessage4");
            MessagingCenter.Unsubscribe<MenuPage>(this, "MenuPageMessage5");
            MessagingCenter.Unsubscribe<MenuPage>(this, "MenuPageMessage6");
            MessagingCenter.Unsubscribe<MenuPage>(this, "MenuPageMessage7");
            MessagingCenter.Unsubscribe<NotesViewModel, string>(this, "NotesViewModelMessage1");
            MessagingCenter.Unsubscribe<NotesViewModel, string>(this, "NotesViewModelMessage2");
            MessagingCenter.Unsubscribe<NotesViewModel>(this, "NotesViewModelMessage3");
        }
    }
}
