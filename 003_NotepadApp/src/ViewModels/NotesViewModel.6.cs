using System;
using System.Collections.Generic;
using System.Linq;
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.Services.NotepadWebApi;
using System.Threading.Tasks;
using NotepadApp.Services.Sqlite;
using NotepadApp.Services;
using NotepadApp.Services.SimpleIoc;
using Xamarin.Forms;

namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel
    {
        public async Task GetNotes()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                try
                {
                    await NoteSvc.SynchronizeNotesAsync();
                    var results = await NoteSvc.GetNotesAsync();

                    Notes.Clear();

                    foreach (var note in SortNotes(results))
                        Notes.Add(note);

                    MessagingCenter.Send(this, Constants.FinishedGettingNotes, Constants.EmptyString);
                }
                catch (Exception e)
                {
                    if (e is NoInternetException)
                    {
                        MessagingCenter.Send(this, Constants.Unsuccessful, Constants.NoInternet);
                    }
                    else if (e is UnauthorizedException)
                    {
                        MessagingCenter.Send(this, Constants.Unauthorized);
                    }
                    else if (e is BadRequestException)
                    {
                        if (e.Message == Constants.AspServerErrMessage)
                        {
                            MessagingCenter.Send(this, Constants.Unsuccessful, Constants.ServerError);
                        }
                        else
                        {
                            MessagingCenter.Send(this, Constants.Unsuccessful, Constants.BadRequestException);
                        }
                    }
                    else
                    {
                        MessagingCenter.Send(this, Constants.Unsuccessful, Constants.BadRequestException);
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        private IEnumerable<Note> SortNotes(List<Note> notes)
        {
            if (notes is null)
                return null;

            if (CurrCategoryNotepadIndex >= 0 && CurrCategoryNotepadIndex < NotepadCategoriesDict.Count)
            {
                string notepadCategory = NotepadCategoriesDict.Keys.ElementAt(CurrCategoryNotepadIndex);
                notes = notes.Where(n => n.NotepadCategory == notepadCategory).ToList();
            }

            Func<Note, string> alphabeticalSelector = n =>
            {
                if (n is null)
                    return null;

                return n.Title;
            };
            Func<Note, DateTime?> chronologicalSelector = n =>
            {
                if (n is null)
                    return null;

                return n.DateUpdated;
            };

            switch (CurrNotesSortingIndex)
            {
                case 0:
                    notes = notes.OrderBy(alphabeticalSelector).ToList();
                    break;
                case 1:
                    notes = notes.OrderByDescending(alphabeticalSelector).ToList();
                    break;
                case 2:
                    notes = notes.OrderBy(chronologicalSelector).ToList();
                    break;
                case 3:
                    notes = notes.OrderByDescending(chronologicalSelector).ToList();
                    break;
            }

            return notes;
        }
    }
}
