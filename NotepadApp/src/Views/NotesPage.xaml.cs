/*
 * Sets up the notes page: builds the layout, creates the NotesViewModel that is both
 * BindingContext and the ViewModel field the other NotesPage files use, and subscribes to messages
 * from the popup menu, side menu and view model. Each appearance reloads an empty list and may
 * show the rate popup. Handlers route each message to a method in the other NotesPage files, and
 * UnsubscribeMessages removes them.
 */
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

            // Creating the view model also makes it subscribe to its own messages.
            BindingContext = ViewModel = new NotesViewModel();

            SubscribeMessages();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadNotesAndPromptRate();
        }

        void SubscribeMessages()
        {
            MessagingCenter.Subscribe<NotesPopupMenu, Note>(this, MessageconstantsStrings.ShareItem, (sender, item) =>
            {
                OnShareTapped(item);
            });

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.OpenLoginPage, (sender) =>
            {
                GoToLoginPage();
            });

            // BookmarkItem opens the note for editing through OnEditTapped.
            MessagingCenter.Subscribe<NotesPopupMenu, Note>(this, MessageconstantsStrings.BookmarkItem, (sender, item) =>
            {
                OnEditTapped(item);
            });

            MessagingCenter.Subscribe<NotesPopupMenu, Note>(this, MessageconstantsStrings.DeleteItem, (sender, item) =>
            {
                ViewModel.Delete(item);
            });

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.SyncNotes, OnSynchronizeRequested);

            // ColorsItem only clears the list selection.
            MessagingCenter.Subscribe<NotesPopupMenu, Note>(this, MessageconstantsStrings.ColorsItem, (sender, item) =>
            {
                lvNotes.SelectedItem = null;
            });

            // An unauthorized report from the view model sends the user to LoginAgainPage.
            MessagingCenter.Subscribe<NotesViewModel>(this, MessageconstantsStrings.Unauthorized, (sender) =>
            {
                GoToLoginAgainPage();
            });

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.RefreshNotes, (sender) =>
            {
                ViewModel.LoadNotesCommand.Execute(null);
            });

            // A failed load shows its message as a long toast through the platform's
            // IDeviceUtility.
            MessagingCenter.Subscribe<NotesViewModel, string>(this, MessageconstantsStrings.LoadNotesFailed, (sender, item) =>
            {
                DependencyService.Get<IDeviceUtility>().LongToast(item);
            });

            // Stops the list's pull-to-refresh spinner when the view model reports notes fetched.
            MessagingCenter.Subscribe<NotesViewModel, string>(this, MessageconstantsStrings.FinishedGettingNotes, (sender, item) =>
            {
                lvNotes.EndRefresh();
            });

            // Menu messages reuse the button handlers, passing the menu page as sender and empty
            // event args.
            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.OpenSettings, (sender) => SettingsButton_Clicked(sender, EventArgs.Empty));

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.OpenAbout, (sender) => AboutButton_Clicked(sender, EventArgs.Empty));

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.RateApp, ShowRatePopup);

            MessagingCenter.Subscribe<MenuPage>(this, MessageconstantsStrings.Logout, (sender) => LogoutButton_OnClicked(sender, EventArgs.Empty));
        }
    }
}
