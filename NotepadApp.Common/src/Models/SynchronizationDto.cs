/*
 * Bundles device and web note changes with their timestamps for one sync exchange. Deleted notes
 * are listed by strings, and the JSON for each Note omits Comments and Labels.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace NotepadApp.Common.Models;

public class SynchronizationDto
{
    public DateTime DeviceTime { get; set; }
    public DateTime LastSyncDeviceTime { get; set; }
    public DateTime LastSyncWebTime { get; set; }
    public IList<Note> DeviceNewNotes { get; set; }
    public IDictionary<int, string> DeviceNewNotesReturn { get; set; }
    public IList<Note> DeviceUpdatedNotes { get; set; }
    public IList<string> DeviceDeletedNotes { get; set; }
    public DateTime WebTime { get; set; }
    public IList<Note> WebUpdatedNotes { get; set; }
    public IList<string> WebDeletedNotes { get; set; }
}
