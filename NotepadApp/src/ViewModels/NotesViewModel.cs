/*
 * Holds the note list, sort order and filter text that NotesPage binds to, and ties the view model
 * to other pages through MessagingCenter. The constructor builds the list and both commands, each
 * running GetNotes, then subscribes at once; UnsubscribeMessages removes the same seven sender and
 * message pairs that SubscribeMessages adds.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace NotepadApp.ViewModels
{
	public partial class NotesViewModel : BaseViewModel
	{
        /// <summary>
        /// An ObservableCollection, so the bound list view follows each Add, Remove and Clear.
        /// </summary>
        public ObservableCollection<Note> Notes { get; set; }
        public ICommand LoadNotesCommand { get; set; }
        public ICommand SynchronizeNotesCommand { get; set; }

        /// <summary>
        /// Read by FilterList: Title sorts by title, any other value puts the newest update first.
        /// </summary>
        public NoteSortBy SortBy { get; set; }
        public string Filter { get; set; }

        public NotesViewModel()
        {
            PageTitle = FontAwesomeUtil.Notes;

            Notes = new ObservableCollection<Note>();
            LoadNotesCommand = new Command(async () => await GetNotes());
            SynchronizeNotesCommand = new Command(async () => await GetNotes());
            SubscribeMessages();
        }

		void SubscribeMessages()
		{
            // MessagingCenter tells this DeleteNote apart from the NoteDetailPage one by sender
            // type, so each goes to its own handler.
            MessagingCenter.Subscribe<NoteEditPage, NoteDetailViewModel>(this, "DeleteNote", (s, viewModel) =>
            {
                ActionDelete(viewModel);
            });

            MessagingCenter.Subscribe<NoteEditPage, NoteDetailViewModel>(this, "UpdateNote", (s, args) => ActionSave(args));

            MessagingCenter.Subscribe<NoteDetailPage, NoteDetailViewModel>(this, "DeleteNote", (s, note) =>
            {
                DeleteNote(note);
            });

            MessagingCenter.Subscribe<LoginViewModel, User>(this, ConstantValues.MSG_SIGNED_IN, OnLoginSuccess);

            // NotesPage sends this from LogoutButton_OnClicked after the user confirms; either
            // sign-out sender wipes local data and the list.
            MessagingCenter.Subscribe<NotesPage>(this, ConstantValues.MSG_SIGNED_OUT, (s) =>
            {
                DeleteAllNotes();
            });

            MessagingCenter.Subscribe<LoginAgainPage>(this, ConstantValues.MSG_SIGNED_OUT, (s) => DeleteAllNotes());

            MessagingCenter.Subscribe<NotePermissionPage, NoteDetailViewModel>(this, "NoteSaved", (s, args) =>
            {
                SaveNotePermission(args);
            });
        }

		public void UnsubscribeMessages()
		{
            MessagingCenter.Unsubscribe<NoteEditPage, NoteDetailViewModel>(this, "DeleteNote");
            MessagingCenter.Unsubscribe<NoteEditPage, NoteDetailViewModel>(this, "UpdateNote");
            MessagingCenter.Unsubscribe<NoteDetailPage, NoteDetailViewModel>(this, "DeleteNote");
            MessagingCenter.Unsubscribe<LoginViewModel, User>(this, ConstantValues.MSG_SIGNED_IN);
            MessagingCenter.Unsubscribe<NotesPage>(this, ConstantValues.MSG_SIGNED_OUT);
            MessagingCenter.Unsubscribe<LoginAgainPage>(this, ConstantValues.MSG_SIGNED_OUT);
            MessagingCenter.Unsubscribe<NotePermissionPage, NoteDetailViewModel>(this, "NoteSaved");
        }
    }
}
