using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Forms;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Events;

namespace NotepadApp.Views
{
    [DesignTimeVisible(false)]
    public partial class NotesPage : ContentPage
    {
        readonly NotesViewModel ViewModel;
        public NotesPage()
        {
            InitializeComponent();

            BindingContext = ViewModel = new NotesViewModel();

            SubscribeMessages();
        }

        void SubscribeMessages()
        {
            MessagingCenter.Subscribe<NotesPopupMenu, Note>(this, MessageconstantsStrings.DisplayItemDetail, (sender, item) =>
            {
                DisplayItemDetailHanlde(item);
            });

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.OpenMenuPage, (sender) =>
            {
                if (!LocalProfile.IsElementOnPage(ToolBarIcons.Menu))
                    return;
                if (!Settings.IsSelectedBuildInTheme)
                    return;
                if (!Settings.Current.ShowMenuIcon)
                    return;
                var menu = new MenuPage();
                Navigation.PushAsync(menu);
            });

            MessagingCenter.Subscribe<NotesPopupMenu, Note>(this, MessageconstantsStrings.RenameItem, (sender, item) =>
            {
                ShowNoteTitleChangePopupAsync(item);
            });

            MessagingCenter.Subscribe<NotesPopupMenu, Note>(this, MessageconstantsStrings.DeleteItem, (sender, item) =>
            {
                RemoveNote(item);
            });

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.ShowMenu, (sender) =>
            {
                if (!LocalProfile.IsElementOnPage(ToolBarIcons.Menu))
                    return;
                if (!Settings.IsSelectedBuildInTheme)
                    return;
                if (!Settings.Current.ShowMenuIcon)
                    return;
                var menu = new MenuPage();
                Navigation.PushAsync(menu);
            });

            MessagingCenter.Subscribe<NotesPopupMenu, Note>(this, MessageconstantsStrings.DisplayMenu, async (sender, item) =>
            {
                await NotesPopupMenu.DismissPopup();
                noteslist.SelectedItem = null;
            });

            MessagingCenter.Subscribe<NotesViewModel>(this, MessageconstantsStrings.AddNote, async (sender) =>
            {
                await AddNewNoteAsync();
            });

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.RefreshNotes, (sender) =>
            {
                if (!LocalProfile.IsElementOnPage(ToolBarIcons.RefreshNotes))
                    return;
                ViewModel.LoadNotesCommand.Execute(null);
            });

            MessagingCenter.Subscribe<NotepadApp.ViewModels.NotesViewModel, string>(this, MessageconstantsStrings.TriggerNoteContextWebSearch, (sender, item) =>
            {
                ShowWebBrowser(sender, item);
            });

            MessagingCenter.Subscribe<NotepadApp.ViewModels.NotesViewModel, string>(this, MessageconstantsStrings.TriggerNoteContextSearch, (sender, item) =>
            {
                ShowWebBrowser(sender, item);
            });

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.OpenSettings, OpenSettingsHandle);

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.OpenAbout, OpenAboutHandle);

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.ChangeSortOrder, ChangeSortOrderHandle);

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.ExitApplication, ExitApplicationHandle);
        }
    }
}
