using System.ComponentModel;
using NotepadApp.Models;

using Xamarin.Essentials;
using Xamarin.Forms;

using NotepadApp.ViewModels;

namespace NotepadApp.Views
{
    [DesignTimeVisible(false)]
    public partial class MenuPage : ContentPage
    {
        MenuViewModel viewModel;

        private MainPage RootPage => Application.Current.MainPage as MainPage;

        public MenuPage()
        {
            InitializeComponent();

            BindingContext = viewModel = new MenuViewModel();

            menuItemListView.SelectedItem = viewModel.MenuItems[0];
        }

        void OnListViewItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (RootPage != null)
                RootPage.IsPresented = false;

            if (!(e.SelectedItem is MainMenuItem menuItem))
                return;

            MessagingCenter.Send(this, menuItem.Message);

            if (!menuItem.CanPersist)
            {
                // Forces MainPage to render even if user has the same section selected. This allows user to go back to main page
                // after entering settings page.
                menuItemListView.SelectedItem = viewModel.MenuItems[0];
            }
        }

        public void UnsubscribeMessages()
        {
            viewModel.UnsubscribeMessages();
        }
    }
}
