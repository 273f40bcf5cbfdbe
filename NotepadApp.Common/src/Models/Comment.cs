/*
 * Stores a note comment as a database row, linked to a note through NoteId.
 */
using NotepadApp.Common.Utilities;
using SQLite;
using System;

namespace NotepadApp.Common.Models;

public class Comment
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string Number { get; set; }
    public string Content { get; set; }
    public DateTime DatePosted { get; set; }
    public string Ip { get; set; }
    public string Name { get; set; }
    public string Reply { get; set; }
    /// <summary>
    /// Computed on every read from DatePosted, which must be UTC, and never stored as a column.
    /// </summary>
    [Ignore]
    public string Age { get { return DateTimeUtil.HowLongAgo(DatePosted); } }
    public int NoteId { get; set; }
}
