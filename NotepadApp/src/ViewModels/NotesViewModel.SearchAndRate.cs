/*
 * Filters and orders loaded notes for display and passes the default-user and rating queries on to
 * UserSvc; SearchNotes stores the search text in Filter, then runs LoadNotesCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Diagnostics;
using Xamarin.Forms;
using NotepadApp.Models;
using NotepadApp.Utility;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using System.Net.Http;
using HtmlAgilityPack;
using System.Security.Cryptography;
using NotepadApp.ViewModels;
using NotepadApp.Views;

namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel
    {
        public ICommand SearchNotes => new Command<string>(p => { Filter = p; LoadNotesCommand.Execute(null); });

        private IList<Note> FilterList(List<Note> notes)
        {
            // Null or empty input comes back as is, unfiltered and unsorted.
            if (notes == null || notes.Count == 0) return notes;

            var filteredNotes = notes;
            if (!string.IsNullOrEmpty(Filter))
            {
                // Case-insensitive substring match on Title in the current culture, dropping null
                // titles: Filter "shop" keeps "Shopping list".
                filteredNotes = notes.FindAll(note => note.Title != null && note.Title.IndexOf(Filter, StringComparison.CurrentCultureIgnoreCase) >= 0);
            }

            // Any SortBy other than Title puts the latest DateUpdated first.
            if (SortBy == NoteSortBy.Title)
            {
                return filteredNotes.OrderBy(x => x.Title).ToList();
            }
            else
            {
                return filteredNotes.OrderByDescending(x => x.DateUpdated).ToList();
            }
        }
        public User GetDefaultUser()
        {
            return UserSvc.GetDefaultUser();
        }

        public async Task<bool> PromptRateApp()
        {
            return await UserSvc.PromptRateApp();
        }

    }
}
