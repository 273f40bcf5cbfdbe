/*
 * Sort menu, row menu button and delete confirmation for the notes page; the texts come from
 * CrossContext.contextVar by index.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;

namespace NotepadApp.Views {
	public partial class NotesPage : ContentPage {
		private async void ShowSortOptions () {
			var options = new [] {
				CrossContext.contextVar[7],
				CrossContext.contextVar[25]
			};
			var option = await DisplayActionSheet (CrossContext.contextVar[9], CrossContext.contextVar[10], null, options);

			// Null or the cancel label changes nothing; otherwise an option containing
			// contextVar[26] sorts by title, any other by update date, and the list reloads.
			if (option != null && option != CrossContext.contextVar[10]) {
				ViewModel.SortBy = option.Contains (CrossContext.contextVar[26]) ? NoteSortBy.Title : NoteSortBy.Updated;

				ViewModel.LoadNotesCommand.Execute (null);
			}
		}

		private async void MenuBtn_Clicked (object sender, EventArgs e) {
			await PopupNavigation.Instance.PushAsync (new NotesPopupMenu (sender as ImageButton), false);
		}

		private async void DeleteNote (Note note) {
			if (await DisplayAlert (CrossContext.contextVar[12], CrossContext.contextVar[13] 
                + note.Title + CrossContext.contextVar[14], CrossContext.contextVar[17], CrossContext.contextVar[32])) {
				// Sent only after the user confirms, with the note as argument.
				MessagingCenter.Send (this, CrossContext.contextVar[33], note);
			}
		}
	}
}
