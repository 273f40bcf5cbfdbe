/*
 * Backs a settings screen by holding the user loaded from UserSvc at construction and offering
 * pick-lists of time zones, note types and note access levels. Each Selected property maps between
 * a list entry and the matching field on User, so a picker bound to it reads and writes User
 * directly. SaveSettings sends User to UserSvc and reports the outcome through MessagingCenter
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotepadApp.Models;
using NotepadApp.Services;
using Xamarin.Forms;

namespace NotepadApp.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once in the constructor; every Selected property dereferences it, so it must be set
        /// before they are read.
        /// </summary>
        private User user;
        public User User
        {
            get => user;
            set => SetProperty(ref user, value);
        }

        public KeyValuePair<string, string> SelectedTimeZone
        {
            get
            {
                // FirstOrDefault yields a default pair with null Key and Value when the stored id
                // matches no system zone.
                return TimeZoneList.FirstOrDefault(a => a.Key == User.TimeZone);
            }
            set
            {
                // Only the key is written back to User; no change notification is raised here.
                User.TimeZone = value.Key;
            }
        }
        public KeyValuePair<NoteType, string> SelectedDefaultNoteType
        {
            get
            {
                return NoteTypeList.FirstOrDefault(a => a.Key == User.DefaultNoteType);
            }
            set
            {
                User.DefaultNoteType = value.Key;
            }
        }
        public KeyValuePair<NoteAccess, string> SelectedDefaultNoteAccess
        {
            get
            {
                return NoteAccessList.FirstOrDefault(a => a.Key == User.DefaultNoteAccess);
            }
            set
            {
                User.DefaultNoteAccess = value.Key;
            }
        }

        public IList<KeyValuePair<string, string>> TimeZoneList
        {
            get
            {
                // Rebuilt from the system zones on every read, keyed by zone Id and labelled with
                // the display name.
                return TimeZoneInfo.GetSystemTimeZones().Select(a => new KeyValuePair<string, string>(a.Id, a.DisplayName)).ToList();
            }
        }

        public IList<KeyValuePair<NoteType, string>> NoteTypeList
        {
            get
            {
                // A new list is built on each read; the labels are the shown text and the keys are
                // the enum values stored on User.
                return new List<KeyValuePair<NoteType, string>>()
                {
                    new KeyValuePair<NoteType, string>(NoteType.RichText, "Rich Text"),
                    new KeyValuePair<NoteType, string>(NoteType.PlainText, "Plain Text")
                };
            }
        }

        public IList<KeyValuePair<NoteAccess, string>> NoteAccessList
        {
            get
            {
                return new List<KeyValuePair<NoteAccess, string>>()
                {
                    new KeyValuePair<NoteAccess, string>(NoteAccess.Private, "Private"),
                    new KeyValuePair<NoteAccess, string>(NoteAccess.Public, "Public"),
                };
            }
        }

        public SettingsViewModel()
        {
            user = UserSvc.GetDefaultUser();
        }

        public async void SaveSettings(bool updatePassword = false)
        {
            try
            {
                // When updatePassword is true, an empty Password stops the save and shows a long
                // toast instead.
                if (updatePassword && string.IsNullOrEmpty(User.Password))
                {
                    MessagingCenter.Send(this, "LongToast", "Password did not matched");
                    return;
                }
                await UserSvc.UpdateUserAsync(User);
                MessagingCenter.Send(this, "Toast", "Success");
            }
            catch (Exception ex)
            {
                // An unauthorized error sends one extra message, and the generic error toast below
                // is sent for every failure.
                if(ex is NotepadWebApi.UnauthorizedException)
                    MessagingCenter.Send(this, "FinishAndOpenSignInPage");
                MessagingCenter.Send(this, "Toast", "Error");
            }
        }

    }
}
