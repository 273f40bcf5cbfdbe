/*
 * Note row stored by SQLite-net and serialized as JSON by Json.NET. Properties marked Ignore stay
 * out of the table, and JsonIgnore keeps them out of JSON, so Comments, Labels, Age and IsNew are
 * neither stored nor copied by Clone. New builds an unsaved note with default enum values, and
 * IsNew stays true until an insert assigns Id.
 */
using NotepadApp.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using SQLite;

namespace NotepadApp.Models
{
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
        public string Age
        {
            // Recomputed on every read from DateUpdated, so the text changes as time passes
            // without any write.
            get => DateTimeUtil.HowLongAgo(DateUpdated);
        }

        [Ignore, JsonIgnore]
        public bool IsNew
        {
            // Zero is the int default and AutoIncrement fills Id on insert, so zero means the note
            // was never inserted.
            get => Id == 0;
        }

        public Note Clone()
        {
            // Round-trips through JSON to get a copy detached from this instance; the JsonIgnore
            // lists come back null in the copy.
            var jsonString = JsonConvert.SerializeObject(this);
            var note = JsonConvert.DeserializeObject<Note>(jsonString);
            return note;
        }

        public static Note New()
        {
            // Dates are left at DateTime.MinValue and Id at zero, so the result counts as new.
            return new Note()
            {
                Title = "",
                Content = "",
                Type = NoteType.RichText,
                Status = NoteStatus.Active,
                Access = NoteAccess.Private,
                Permission = NotePermission.Readonly
            };
        }
    }
}
