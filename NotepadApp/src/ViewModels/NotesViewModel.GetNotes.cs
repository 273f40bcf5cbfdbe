/*
 * Loads notes for the list. It synchronizes with the server, reads the local notes, filters them
 * into the bound collection, and reports success or a kind of failure through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotepadApp.Models;
using NotepadApp.Utility;
using static NotepadApp.Services.NotepadWebApi;
using System.Threading.Tasks;
using NotepadApp.Services;
using Xamarin.Forms;

namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel
    {
        public async Task GetNotes()
        {
            // A call made while IsBusy is set does nothing, so loads do not overlap. The same flag
            // is used as the busy indicator.
            if (!IsBusy)
            {
                IsBusy = true;
                try
                {
                    // The sync runs before the read, so the list shows the server's changes. If
                    // the sync throws, the read does not run.
                    await NoteSvc.SynchronizeNotesAsync();
                    var results = await NoteSvc.GetNotesAsync();

                    // The list is cleared only after both calls succeed, so a failure leaves the
                    // notes already shown.
                    Notes.Clear();

                    foreach (var note in FilterList(results))
                        Notes.Add(note);

                    MessagingCenter.Send(this, Constants.FinishedGettingNotes, Constants.EmptyString);
                }
                catch (Exception e)
                {
                    // Each failure type maps to one message, and only unauthorized sends no text.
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
                        // A bad request whose message is exactly "An error has occurred." is
                        // treated as a server fault. Any other bad request, like any unknown
                        // error, gets the sync-failure text.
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
                    // The flag is cleared in finally, so a failure does not block later loads.
                    IsBusy = false;
                }
            }
        }

    }
}
