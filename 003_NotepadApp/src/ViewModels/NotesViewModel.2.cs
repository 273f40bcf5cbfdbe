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
        public ICommand SearchNotes => new Command<string>(p => Filter = p);

        async Task ProcessNotes()
        {
            try
            {
                var preFilter = await NoteSvc.GetAllItems();

                var filteredNotes = IsBusy ? preFilter : FilterList(preFilter);

                if (filteredNotes?.Count > 0) SelectedNote = filteredNotes.First();
                else SelectedNote = null;

            }
            catch (Exception ex)
            {
                Debug.WriteLine("Local storage processing issue, troubleshooting idea below");
                Debug.WriteLine("Swipe Up to close the app from the recent apps");
                Debug.WriteLine("Delete the app and redeploy");
                Debug.WriteLine("Exception Message: " + ex.Message);
            }
            IsBusy = true;
        }

        private IList<Note> FilterList(List<Note> notes)
        {
            if (notes == null || notes.Count == 0) return notes;

            var filteredNotes = notes;
            if (!string.IsNullOrEmpty(Filter))
            {
                filteredNotes = notes.FindAll(note => note.Title != null && note.Title.IndexOf(Filter, StringComparison.CurrentCultureIgnoreCase) >= 0);
            }

            if (SortBy == NoteSortBy.Title)
            {
                return filteredNotes.OrderBy(x => x.Title).ToList();
            }
            else
            {
                return filteredNotes.OrderByDescending(x => x.LastEditDateTime).ToList();
            }
        }
        public User GetDefaultUser()
        {
            var user = UserSvc.GetDefaultUser();

            return user;
        }

        public async Task<bool> PromptRateApp()
        {
            var result = false;

            var response = await DialogSvc.ConfirmAsync
                ("Would you mind rating the FREE app? Thank you in advance!", "", "Rate", "Remind Me Later");

            if (response)
            {
                result = await ReviewSvc.PromptReview();
            }

            return result;
        }

        private async void initApp()
        {
            await ProcessNotes();

            if (FirstTimeExperienceSvc.IsFirst())
                await PageSvc.Navigate("tutorial");
            else
                await PageSvc.Pop();
        }
    }
}
