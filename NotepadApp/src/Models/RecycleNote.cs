/*
 * Recycle-bin row holding a copy of a deleted note's number, text, type and dates, under its own
 * auto-increment Id.
 */
using SQLite;
using System;

namespace NotepadApp.Models
{
    public class RecycleNote
    {
        /// <summary>
        /// Declaring the copying constructor removes the implicit parameterless one, which
        /// SQLite-net needs to build rows.
        /// </summary>
        public RecycleNote() { }

        /// <summary>
        /// Copies only these fields; Id, Password, access and status settings are not carried over.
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

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Number { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public NoteType Type { get; set; }

        public DateTime DateCreated { get; set; }

        public DateTime DateUpdated { get; set; }

        public DateTime DateDeleted { get; set; }
    }
}
