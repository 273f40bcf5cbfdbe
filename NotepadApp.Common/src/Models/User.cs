/*
 * Represents a user row, with defaults applied in the getters for time zone, note access and note
 * type.
 */
using SQLite;
using System;
using System.Text.Json;
using NotepadApp.Common.Enums;

namespace NotepadApp.Common.Models;

public class User
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string Number { get; set; }
    public string Email { get; set; }
    /// <summary>
    /// Ignored by SQLite-net, so the password is never written to the table, though Clone still
    /// copies it.
    /// </summary>
    [Ignore]
    public string Password { get; set; }
    public string Name { get; set; }
    private string _timeZone;
    /// <summary>
    /// An empty value reads as the device's local zone id; because SQLite-net reads the getter on
    /// save, that fallback id gets stored.
    /// </summary>
    public string TimeZone { get { return !string.IsNullOrEmpty(_timeZone) ? _timeZone : TimeZoneInfo.Local.Id; } set { _timeZone = value; } }
    public UserType Type { get; set; }
    public DateTime DateCreated { get; set; }
    public DateTime DateUpdated { get; set; }
    public DateTime DateDeleted { get; set; }
    public string Ip { get; set; }
    public int AutoSaveInterval { get; set; }
    private NoteAccess _defaultNoteAccess;
    /// <summary>
    /// NoteAccess has no zero member, so zero means unset and reads as Private.
    /// </summary>
    public NoteAccess DefaultNoteAccess { get { return _defaultNoteAccess != 0 ? _defaultNoteAccess : NoteAccess.Private; } set { _defaultNoteAccess = value; } }
    private NoteType _defaultNoteType;
    public NoteType DefaultNoteType { get { return _defaultNoteType != NoteType.Unknown ? _defaultNoteType : NoteType.RichText; } set { _defaultNoteType = value; } }
    public string ApiToken { get; set; }
    public DateTime ApiTokenExpiration { get; set; }
    public DateTime LastSyncDeviceTime { get; set; }
    public DateTime LastSyncWebTime { get; set; }

    /// <summary>
    /// A user with no Number reports as local.
    /// </summary>
    public bool IsLocalUser { get { return String.IsNullOrEmpty(Number); } }

    public User Clone()
    {
        return JsonSerializer.Deserialize<User>(JsonSerializer.Serialize(this));
    }
}
