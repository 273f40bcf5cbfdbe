/*
 * Holds a copy of one note for a detail view and reloads it by id from the note service, keeping
 * the current note when the service returns null.
 */
using NotepadApp.Models;
using NotepadApp.Views;
using System.Threading.Tasks;

namespace NotepadApp.ViewModels
{
    public class NoteDetailViewModel : BaseViewModel
    {
        private Note _note;
        public Note Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public NoteDetailViewModel(Note note = null)
        {
            if (note != null)
            {
                Note = note.Clone();
            }
        }

        public async Task<bool> RefreshNote()
        {
            // Note must be set first, since its Id is read here.
            var note = await NoteSvc.GetNoteAsync(_note.Id);
            if (note == null)
            {
                return false;
            }

            Note = note;
            return true;
        }
    }
}
