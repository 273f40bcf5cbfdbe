using HtmlAgilityPack;
using NotepadApp.Data;
using NotepadApp.Exceptions;
using NotepadApp.Models;
using NotepadApp.Network;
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
        public async Task Synchronize()
        {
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
                    isSynchronizing = false;
                    return;
                }
                else
                {
                    List<Note> notes = await dataService.GetNotesAsync();
                    List<RecycleNote> recycleNotes = await dataService.GetRecycleNotesAsync();
                    SynchronizationDto synchronizationDto = new SynchronizationDto();
                    synchronizationDto.LastSyncDeviceTime = user.LastSyncDeviceTime;
                    synchronizationDto.LastSyncWebTime = user.LastSyncWebTime;
                    synchronizationDto.DeviceTime = DateTime.UtcNow;
                    synchronizationDto.DeviceUpdatedNotes = notes.FindAll(x => x.IsChanged);
                    synchronizationDto.DeviceNewNotes = notes.FindAll(x => x.IsNew == true);
                    synchronizationDto.DeviceNewNotes.ForEach(x => x.IsNew = null);
                    synchronizationDto.DeviceDeletedNotes = recycleNotes.FindAll(x => x.IsNew == false).Select(x => x.Number).ToList();
                    SynchronizationDto synchronizationReturn = await webService.SynchronizeNotesAsync(user.ApiToken, synchronizationDto);
                    if (synchronizationReturn.DeviceNewNotesReturn != null)
                    {
                        foreach (var item in synchronizationReturn.DeviceNewNotesReturn)
                        {
                            Note note = await dataService.GetNoteAsync(item.Key);
                            if (note != null)
                            {
                                note.Number = item.Value;
                                await dataService.UpdateNoteAsync(note);
                            }
                        }
                    }
                    if(synchronizationReturn.WebUpdatedNotes != null)
                    {
                        foreach(var item in synchronizationReturn.WebUpdatedNotes)
                        {
                            Note note = await dataService.GetNoteAsync(item.Number);
                            if (note == null) note = new Note();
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
                                if(note.IsNew == true)
                                {
                                    await dataService.AddNoteAsync(note);
                                }
                                else
                                {
                                    await dataService.UpdateNoteAsync(note);
                                }                                
                            }
                        }
                    }                    
                    if (synchronizationReturn.WebDeletedNotes != null)
                    {
                        foreach (var item in synchronizationReturn.WebDeletedNotes)
                        {
                            if (!String.IsNullOrEmpty(item))
                            {
                                await dataService.DeleteNoteAsync(item);
                            }                                
                        }
                    }
                    user.LastSyncWebTime = DateTime.UtcNow;
                    user.LastSyncDeviceTime = synchronizationDto.DeviceTime;
                    await dataService.UpdateUserAsync(user);
                    isSynchronizing = false;
                    synchronizationReturn = null;
                    user = null;
                    notes = null;
                    synchronizationDto = null;
                }
            }
            catch (Exception)
            {
                isSynchronizing = false;
                throw;
            }
        }
    }
}
