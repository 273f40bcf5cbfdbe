/*
 * Builds the side menu's items from the current user and rebuilds them when sign-in or sign-out
 * messages arrive. The constructor loads the default user, fills the list, then registers three
 * message handlers; each handler replaces User and calls LoadMenu again. UnsubscribeMessages
 * removes those same three registrations.
 */
using NotepadApp.Models;
using NotepadApp.Services;
using NotepadApp.Views;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace NotepadApp.ViewModels
{
    public class MenuViewModel: BaseViewModel
	{
		User _user;
		public User User
		{
			get { return _user; }
			set { SetProperty(ref _user, value); }
		}
		ObservableCollection<MainMenuItem> _menuItems = new ObservableCollection<MainMenuItem>();
		public ObservableCollection<MainMenuItem> MenuItems
		{
			get { return _menuItems; }
			set { SetProperty(ref _menuItems, value); }
		}

		public MenuViewModel()
		{
			// Set before LoadMenu, which reads _user.IsLocalUser to choose items.
			_user = UserSvc.GetDefaultUser();
			LoadMenu();
			SubscribeMessages();
		}

		private void LoadMenu(){
			// Clearing first keeps rebuilds from duplicating items, and reusing the same
			// collection lets bound views see the changes.
			MenuItems.Clear();
			MenuItems.Add(new MainMenuItem() { Id = MenuItemType.MyNotes, Message = ConstantValues.MSG_OPEN_MY_NOTES, Title = ConstantValues.TITLE_MY_NOTES, CanPersist = true });
			// A local user gets MyNotes, Login, Settings, About, RateApp (five items); any other
			// user gets MyNotes, Sync, Settings, About, Logout, RateApp (six). Only MyNotes has
			// CanPersist set to true.
			if (_user.IsLocalUser)
				MenuItems.Add(new MainMenuItem() { Id = MenuItemType.Login, Message = ConstantValues.MSG_OPEN_LOGIN_PAGE, Title = ConstantValues.TITLE_LOGIN, CanPersist = false});
			else
				MenuItems.Add(new MainMenuItem() { Id = MenuItemType.Sync, Message = ConstantValues.MSG_SYNC_DATA, Title = ConstantValues.TITLE_SYNC_DATA, CanPersist = false });
			MenuItems.Add(new MainMenuItem() { Id = MenuItemType.Settings, Message = ConstantValues.MSG_GO_TO_SETTINGS_PAGE, Title = ConstantValues.TITLE_SETTINGS, CanPersist = false });
			MenuItems.Add(new MainMenuItem() { Id = MenuItemType.About, Message = ConstantValues.MSG_OPEN_ABOUT_PAGE, Title = ConstantValues.TITLE_ABOUT, CanPersist = false});
			if (!_user.IsLocalUser)
				MenuItems.Add(new MainMenuItem() { Id = MenuItemType.Logout, Message = ConstantValues.MSG_LOGOUT, Title = ConstantValues.TITLE_LOGOUT, CanPersist = false });
			MenuItems.Add(new MainMenuItem() { Id = MenuItemType.RateApp, Message = ConstantValues.MSG_RATE_APP, Title = ConstantValues.TITLE_RATE_APP, CanPersist = false });
		}

		private void SubscribeMessages()
		{
			// MSG_SIGNED_OUT is registered for two sender types, NotesPage and LoginAgainPage;
			// both handlers await the default-user reset before rebuilding.
			MessagingCenter.Subscribe<NotesPage>(this, ConstantValues.MSG_SIGNED_OUT, async (sender) => {
				User = await UserSvc.ResetDefaultUserAsync();
				LoadMenu();
			});

			// The sign-in message carries the new User as its argument.
			MessagingCenter.Subscribe<LoginViewModel, User>(this, ConstantValues.MSG_SIGNED_IN, (sender, arg) =>
			{
				User = arg;
				LoadMenu();
			});

			MessagingCenter.Subscribe<LoginAgainPage>(this, ConstantValues.MSG_SIGNED_OUT, async (sender) =>
			{
				User = await UserSvc.ResetDefaultUserAsync();
				LoadMenu();
			});
		}
		/// <summary>
		/// Each call repeats the type arguments and key of its subscription.
		/// </summary>
		public void UnsubscribeMessages()
		{
			MessagingCenter.Unsubscribe<NotesPage>(this, ConstantValues.MSG_SIGNED_OUT);
			MessagingCenter.Unsubscribe<LoginViewModel, User>(this, ConstantValues.MSG_SIGNED_IN);
			MessagingCenter.Unsubscribe<LoginAgainPage>(this, ConstantValues.MSG_SIGNED_OUT);
		}
	}
}
