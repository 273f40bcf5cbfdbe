/*
 * Runs a two-way sync of notes for the default user. A local user is skipped. Otherwise the device
 * sends notes that are new, notes changed since the last sync, and the numbers of recycled notes.
 * It then applies the server's reply in order: numbers assigned to new notes, newer server edits,
 * and server deletions. Last, it moves the sync marks forward and saves the user. A static flag
 * shared by all instances keeps a second call from overlapping a running one. The flag is cleared
 * on every exit path.
 */
using HtmlAgilityPack;
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NotepadApp.Services
{
    public partial class NoteService
    {
        private static bool isSynchronizing;
        public async Task SynchronizeNotesAsync()
        {
            // A call made while a sync is running returns at once; it does not wait for that sync
            // to finish.
            if (isSynchronizing)
            {
                return;
            }
            isSynchronizing = true;
            try
            {
                User user = await userService.GetDefaultUserAsync();
                if (user.IsLocalUser)
                {
                    // This early return skips the reset further down, so the flag is cleared here.
                    isSynchronizing = false;
                    return;
                }
                else
                {
                    List<Note> notes = await database.GetNotesAsync();
                    List<RecycleNote> recycleNotes = await database.GetRecycleNotesAsync();
                    SynchronizationDto synchronizationDto = new SynchronizationDto();
                    synchronizationDto.LastSyncDeviceTime = user.LastSyncDeviceTime;
                    synchronizationDto.LastSyncWebTime = user.LastSyncWebTime;
                    synchronizationDto.DeviceTime = DateTime.UtcNow;
                    // Only notes that already have a Number are known to the server. For example,
                    // with LastSyncDeviceTime at 10:00, a numbered note updated at 10:05 is sent,
                    // while one updated at 9:55 is not.
                    synchronizationDto.DeviceUpdatedNotes = notes.FindAll(x => !string.IsNullOrEmpty(x.Number) && x.DateUpdated > user.LastSyncDeviceTime);
                    // A note with no Number is always sent as new, never as updated, so no note
                    // falls into both lists.
                    synchronizationDto.DeviceNewNotes = notes.FindAll(x => string.IsNullOrEmpty(x.Number));
                    // Recycled notes never numbered by the server are left out. The numbered ones
                    // are sent on every sync, whatever their age.
                    synchronizationDto.DeviceDeletedNotes = recycleNotes.FindAll(x => !string.IsNullOrEmpty(x.Number)).Select(x => x.Number).ToList();
                    SynchronizationDto synchronizationReturn = await webAPI.SynchronizeNotesAsync(user.ApiToken, synchronizationDto);
                    if (synchronizationReturn.DeviceNewNotesReturn != null)
                    {
                        foreach (var item in synchronizationReturn.DeviceNewNotesReturn)
                        {
                            // Each Key is looked up as a local note, and its Value becomes that
                            // note's Number. A Key with no local note is ignored.
                            Note note = await database.GetNoteAsync(item.Key);
                            if (note != null)
                            {
                                note.Number = item.Value;
                                await database.UpdateNoteAsync(note);
                            }
                        }
                    }
                    if(synchronizationReturn.WebUpdatedNotes != null)
                    {
                        foreach(var item in synchronizationReturn.WebUpdatedNotes)
                        {
                            Note note = await database.GetNoteAsync(item.Number);
                            // An unknown Number gets a blank note. Its default DateUpdated is
                            // older than any server date, so the server copy is always taken.
                            if (note == null) note = new Note();
                            // Newer wins: a local edit with a later or equal DateUpdated keeps its
                            // content.
                            if (item.DateUpdated > note.DateUpdated)
                            {
                                note.Number = item.Number;
                                note.Content = item.Content;
                                note.Access = item.Access;
                                note.Status = item.Status;
                                note.QuickEditPassword = item.QuickEditPassword;
                                note.DateCreated = item.DateCreated;
                                note.DateUpdated = item.DateUpdated;
                                note.DateDeleted = item.DateDeleted;
                                note.Password = item.Password;
                                note.QuickEdit = item.QuickEdit;
                                note.Type = item.Type;
                                note.Ip = item.Ip;
                                note.Permission = item.Permission;
                                note.Title = item.Title;
                                // IsNew decides between insert and update, so a blank note from
                                // the line above gets added rather than updated.
                                if(note.IsNew == true)
                                {
                                    await database.AddNoteAsync(note);
                                }
                                else
                                {
                                    await database.UpdateNoteAsync(note);
                                }                                
                            }
                        }
                    }                    
                    if (synchronizationReturn.WebDeletedNotes != null)
                    {
                        foreach (var item in synchronizationReturn.WebDeletedNotes)
                        {
                            // Empty numbers are skipped, since they cannot match a stored note.
                            if (!String.IsNullOrEmpty(item))
                            {
                                await database.DeleteNoteAsync(item);
                            }                                
                        }
                    }
                    // LastSyncDeviceTime takes DeviceTime, which was captured before the request.
                    // A note changed after that moment still has a later DateUpdated, so it is
                    // sent on the next sync.
                    user.LastSyncWebTime = DateTime.UtcNow;
                    user.LastSyncDeviceTime = synchronizationDto.DeviceTime;
                    await database.UpdateUserAsync(user);
                    isSynchronizing = false;
                    synchronizationReturn = null;
                    user = null;
                    notes = null;
                    synchronizationDto = null;
                }
            }
            catch (Exception)
            {
                // The flag is cleared so later syncs can run, then the exception is rethrown
                // unchanged to the caller.
                isSynchronizing = false;
                throw;
            }
        }
    }
}
