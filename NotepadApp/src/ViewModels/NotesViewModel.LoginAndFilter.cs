/*
 * Runs note synchronization after a successful login, and matches notes against the filter text
 * case-insensitively.
 */
using System;
using System.Linq;
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.Views;

namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel {
        private void OnLoginSuccess(LoginViewModel sender, User user) {
            SynchronizeNotesCommand.Execute(null);
        }

        /// <summary>
        /// A note passes when its title or content contains Filter, so "Milk" matches the title
        /// "buy milk"; an empty Filter passes any note with non-blank text.
        /// </summary>
        private bool FilterItem(Note note) {
            if ((!string.IsNullOrWhiteSpace(note.Title) &&
                note.Title.ToLower().Contains(Filter.ToLower())) ||
                (!string.IsNullOrWhiteSpace(note.Content) &&
                note.Content.ToLower().Contains(Filter.ToLower())))
                return true;

            return false;
        }
    }
}
