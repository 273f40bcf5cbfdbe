using System.Threading.Tasks;

namespace NotepadApp.ViewModels {
    public partial class NotesViewModel : BaseViewModel {
        public async Task<bool> OnBackBtnPressed() {
            if (Notes.Count >= 10) {
                var response = await UserSvc.PromptRateApp();
                return response;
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
