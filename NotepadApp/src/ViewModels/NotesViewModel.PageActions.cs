/*
 * Back asks UserSvc whether to prompt for a rating only when 10 or more notes are listed, and
 * otherwise returns false; the two tap handlers just reload notes.
 */
using System.Threading.Tasks;

namespace NotepadApp.ViewModels {
    public partial class NotesViewModel : BaseViewModel {
        public async Task<bool> OnBackBtnPressed() {
            if (Notes.Count >= 10) {
                return await UserSvc.PromptRateApp();
            }
            return false;
        }

        public async void OnUserToolTapped() {
            await GetNotes();
        }

        public async void OnNewBtnClicked(object sender) {
            await GetNotes();
        }
    }
}
