/*
 * Keeps a deleted note's core content in a separate table.
 */
using SQLite;
using System;
using NotepadApp.Common.Enums;

namespace NotepadApp.Common.Models;

public class RecycleNote
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string Number { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public NoteType Type { get; set; }
    public DateTime DateCreated { get; set; }
    public DateTime DateUpdated { get; set; }
    public DateTime DateDeleted { get; set; }

    /// <summary>
    /// SQLite-net needs a parameterless constructor to build objects from rows read from the table.
    /// </summary>
    public RecycleNote() { }

    /// <summary>
    /// note must not be null. Id is not copied, so inserting gives a fresh id, and the password,
    /// access and permission settings are dropped.
    /// </summary>
    public RecycleNote(Note note)
    {
        Number = note.Number;
        Title = note.Title;
        Content = note.Content;
        Type = note.Type;
        DateCreated = note.DateCreated;
        DateUpdated = note.DateUpdated;
        DateDeleted = note.DateDeleted;
    }
}
