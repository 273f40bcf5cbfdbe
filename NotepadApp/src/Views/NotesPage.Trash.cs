/*
 * Handles the notes popup menu's restore, trash, delete, empty-trash and go-to-top choices. Each
 * item-changing choice first asks for confirmation in an alert on the topmost popup page. When the
 * user accepts, it runs the matching command of the page's NotesViewModel binding context. Alert
 * texts come from localized resources, with the note topic formatted in.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Events;
using NotepadApp.Models;
using NotepadApp.ViewModels;
using NotepadApp.Controls;
using NotepadApp.Helpers;
using NotepadApp.Utility;

namespace NotepadApp.Views
{
	public partial class NotesPage : ContentPage
	{
		async void OnRestoreCommand(NotesPopupMenu sender, Note note)
		{
			// The alert is raised on the last page of the popup stack. A popup must be open,
			// because Last throws on an empty sequence.
			if (await Navigation.GetPopupPages().Last().DisplayAlert(NotepadApp.Localization.Resources.AppTitle, string.Format(NotepadApp.Localization.Resources.RestoreNote, note.Topic), NotepadApp.Localization.Resources.Restore, NotepadApp.Localization.Resources.Cancel))
			{
				(BindingContext as NotesViewModel).RestoreCommand.Execute(note);
			}
		}

		async void OnTrashCommand(NotesPopupMenu sender, Note note)
		{
			// A note with an EditTime is trashed only when the user keeps OK, and choosing Undo
			// leaves it untouched. A note without one is trashed at once, with no alert.
			if (note.EditTime != null)
			{
				if (await Navigation.GetPopupPages().Last().DisplayAlert(NotepadApp.Localization.Resources.AppTitle, string.Format(NotepadApp.Localization.Resources.MovedNoteToTrash, note.Topic), NotepadApp.Localization.Resources.OK, NotepadApp.Localization.Resources.Undo))
					(BindingContext as NotesViewModel).TrashCommand.Execute(note);
			}
			else
				(BindingContext as NotesViewModel).TrashCommand.Execute(note);
		}

		async void OnDeleteCommand(NotesPopupMenu sender, Note note)
		{
			if (await Navigation.GetPopupPages().Last().DisplayAlert(NotepadApp.Localization.Resources.AppTitle, string.Format(NotepadApp.Localization.Resources.DeleteNote, note.Topic), NotepadApp.Localization.Resources.Delete, NotepadApp.Localization.Resources.Cancel))
			{
				await Navigation.GetPopupPages().Last().DisplayAlert(NotepadApp.Localization.Resources.AppTitle, NotepadApp.Localization.Resources.FunctionUnavailable, NotepadApp.Localization.Resources.OK);
			}
		}

		async void OnEmptyTrashCommand(NotesPopupMenu sender, Note note)
		{
			// The clicked note is still passed to the command as its parameter.
			if (await Navigation.GetPopupPages().Last().DisplayAlert(NotepadApp.Localization.Resources.AppTitle, NotepadApp.Localization.Resources.EmptyTrashPrompt, NotepadApp.Localization.Resources.EmptyTrash, NotepadApp.Localization.Resources.Cancel))
				(BindingContext as NotesViewModel).EmptyTrashCommand.Execute(note);
		}

		async void OnGoToTopCommand(MenuPage sender)
		{
			NotesViewer.ScrollTo(null, 0, true);
		}
	}
}
