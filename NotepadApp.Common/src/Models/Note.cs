/*
 * Represents a note row. List and computed properties are excluded from both the table and JSON,
 * so they are neither stored nor carried by Clone.
 */
using NotepadApp.Common.Utilities;
using SQLite;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using NotepadApp.Common.Enums;

namespace NotepadApp.Common.Models;

public class Note
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string Number { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public string Password { get; set; }
    public NoteType Type { get; set; }
    public NotePermission Permission { get; set; }
    public NoteAccess Access { get; set; }
    public NoteStatus Status { get; set; }
    public bool QuickEdit { get; set; }
    public string QuickEditPassword { get; set; }
    public DateTime DateCreated { get; set; }
    public DateTime DateUpdated { get; set; }
    public DateTime DateDeleted { get; set; }
    public string Ip { get; set; }
    [Ignore, JsonIgnore]
    public IList<Comment> Comments { get; set; }
    [Ignore, JsonIgnore]
    public IList<Label> Labels { get; set; }
    [Ignore, JsonIgnore]
    public string Age { get { return DateTimeUtil.HowLongAgo(DateUpdated); } }
    /// <summary>
    /// SQLite-net assigns Id on insert for auto-increment keys, so a non-zero Id marks a note that
    /// is already saved.
    /// </summary>
    [Ignore, JsonIgnore]
    public bool IsNew { get { return Id == 0; } }

    /// <summary>
    /// Round-trips through JSON for a deep copy; Comments and Labels are JsonIgnore, so the copy
    /// always has them null.
    /// </summary>
    public Note Clone()
    {
        return JsonSerializer.Deserialize<Note>(JsonSerializer.Serialize(this));
    }

    /// <summary>
    /// Leaves Id at zero, so the result reports IsNew until it is inserted.
    /// </summary>
    public static Note New()
    {
        return new Note
        {
            Title = "",
            Content = "",
            Type = NoteType.RichText,
            Status = NoteStatus.Active,
            Access = NoteAccess.Private,
            Permission = NotePermission.Readonly
        };
    }

    /// <summary>
    /// Only the three listed types are supported; any other NoteType value reads false.
    /// </summary>
    public bool IsSupported
    {
        get { return Type == NoteType.RichText || Type == NoteType.Task || Type == NoteType.PlainText; }
    }
}
