/*
 * Holds a copy of the note being shared and the default user, both raising change notifications
 * through SetProperty.
 */
using NotepadApp.Models;

namespace NotepadApp.ViewModels
{
    public class NoteSharingViewModel : BaseViewModel
    {
        private Note _note;
        public Note Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        private User _user;
        public User User
        {
            get { return _user; }
            set { SetProperty(ref _user, value); }
        }

        public NoteSharingViewModel(Note note = null)
        {
            if (note != null)
            {
                Note = note.Clone();
            }
            // This constructor passes no services, so UserSvc falls back to DependencyService.
            User = UserSvc.GetDefaultUser();
        }
    }
}
