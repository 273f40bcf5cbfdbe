/*
 * User row stored by SQLite-net, with settings whose getters supply defaults. TimeZone,
 * DefaultNoteAccess and DefaultNoteType return a fallback when their field is empty or zero, so
 * callers never see an unset value. Clone copies through JSON, which reads these getters, so a
 * clone holds the resolved fallbacks instead of the empty fields.
 */
using NotepadApp.Utility;
using Newtonsoft.Json;
using System;
using SQLite;

namespace NotepadApp.Models
{
    public class User
    {
        private NoteAccess defaultNoteAccess;
        private NoteType defaultNoteType;
        private string timeZone;

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Number { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// Ignore keeps Password out of the table, but without JsonIgnore it is still serialized
        /// and survives Clone.
        /// </summary>
        [Ignore]
        public string Password { get; set; }

        public string Name { get; set; }
        
        public string TimeZone
        {
            get
            {
                if (!string.IsNullOrEmpty(timeZone))
                {
                    return timeZone;
                }
                return TimeZoneInfo.Local.Id;
            }
            set => timeZone = value;
        }

        public UserType Type { get; set; }

        public DateTime DateCreated { get; set; }

        public DateTime DateUpdated { get; set; }

        public DateTime DateDeleted { get; set; }

        public string Ip { get; set; }

        public int AutoSaveInterval { get; set; }

        public NoteAccess DefaultNoteAccess
        {
            // Zero is no NoteAccess member, so an unset field reads as Private.
            get => defaultNoteAccess != 0 ? defaultNoteAccess : NoteAccess.Private;
            set => defaultNoteAccess = value;
        }

        public NoteType DefaultNoteType
        {
            get => defaultNoteType != NoteType.Unknown ? defaultNoteType : NoteType.RichText;
            set => defaultNoteType = value;
        }

        public string ApiToken { get; set; }

        public DateTime ApiTokenExpiration { get; set; }

        public DateTime LastSyncDeviceTime { get; set; }

        public DateTime LastSyncWebTime { get; set; }

        public bool IsLocalUser
        {
            // A user whose Number is null or empty counts as local.
            get => string.IsNullOrEmpty(Number);
        }

        public User Clone()
        {
            var jsonString = JsonConvert.SerializeObject(this);
            var user = JsonConvert.DeserializeObject<User>(jsonString);
            return user;
        }
    }
}
