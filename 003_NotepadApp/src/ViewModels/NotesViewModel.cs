using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace NotepadApp.ViewModels
{
	public partial class NotesViewModel : BaseViewModel
	{
        public ObservableCollection<Note> Notes { get; set; }
        public ICommand LoadNotesCommand { get; set; }
        public ICommand SynchronizeNotesCommand { get; set; }

        public NoteSortBy SortBy { get; set; }
        public string Filter { get; set; }

        public NotesViewModel()
        {
            PageTitle = FontAwesomeUtil.Notes;

            Notes = new ObservableCollection<Note>();
            LoadNotesCommand = new Command(async () => await LoadNotesTask());
            SynchronizeNotesCommand = new Command(async () => await SynchronizeNotesTask());
            SubscribeMessages();
        }

		void SubscribeMessages()
		{
            MessagingCenter.Subscribe<NoteEditPage, NoteDetailViewModel>(this, "refreshPage", async (s, importItem) =>
            {
                await LoadNotesTask();
            });

            MessagingCenter.Subscribe<NoteEditPage, NoteDetailViewModel>(this, "DetailPage", OnNoteEditDetailMessage);

            MessagingCenter.Subscribe<NotesPage, Note>(this, "DetailPage", (s,args) =>
            {
                bool check = LocalProfile.UserId == args.OwnerId;
                if(IsSyncOnline || check)
                {
                    NoteDetailPage im = new NoteDetailPage((Note)args);
                    Utility.ContextManager.Instance.CurrentContext.Navigation.PushModalAsync(im);
                } else
                {
                    Utility.ContextManager.Instance.CurrentContext.DisplayAlert("Error", "You don't have permission to view this note.", "OK");
                }
               
            });

            MessagingCenter.Subscribe<NoteDetailPage, NoteDetailViewModel>(this, "DetailPage", (s, note) =>
            {
                bool check = LocalProfile.UserId == note.Model.OwnerId;
                if (IsSyncOnline || check)
                {
                    NoteEditPage page = new NoteEditPage(note.Model);
                    Utility.ContextManager.Instance.CurrentContext.Navigation.PushModalAsync(page);
                } else
                {
                    Utility.ContextManager.Instance.CurrentContext.DisplayAlert("Error", "You don't have permission to view this note.", "OK");
                }
                
            });

            MessagingCenter.Subscribe<LoginViewModel, User>(this, "LogoutSuccess", (s, args) =>
            {
                Notes = new ObservableCollection<Note>();
            });

            MessagingCenter.Subscribe<NotesPage>(this, "Login Again", (s) =>
            {
                if (!App.OpenAddNoteOnLoginAgain)
                {
                    LoginAgainPage page = new LoginAgainPage(2);
                    Utility.ContextManager.Instance.CurrentContext.Navigation.PushModalAsync(page);
                }
            });

            MessagingCenter.Subscribe<LoginAgainPage>(this, "Login Again", OnLoginAgainMessage);

            MessagingCenter.Subscribe<NotePermissionPage, NoteDetailViewModel>(this, "openNoteEdit", async (s, args) =>
            {
                try
                {
                    var result = await PermissionDataProvider.Instance.GetPermissionAsync(args.Model.Id);
                    if (args.HasPermission)
                    {
                        //remove all permission and ReAdd
                        if (await PermissionDataProvider.Instance.DeletePermissionAsync(args.Model.Id))
                        {

                            foreach (var user in result.Item1)
                            {
                                if (user.UserId == LocalProfile.UserId)
                                {
                                    user.Privilege = PermissionType.Write;
                                }

                                await PermissionDataProvider.Instance.UpdatePermissionAsync(user);
                            }
                        }
                    }
                    NoteEditPage page = new NoteEditPage(result.Item1, result.Item2.Model);
                    Utility.ContextManager.Instance.CurrentContext.Navigation.PushModalAsync(page);
                }
                catch (Exception ex)
                {
                    await Utility.ContextManager.Instance.CurrentContext.DisplayAlert("Error", ex.Message, "OK");
                }
            });
        }

		public void UnsubscribeMessages()
		{
            MessagingCenter.Unsubscribe<NoteEditPage, NoteDetailViewModel>(this, "refreshPage");
            MessagingCenter.Unsubscribe<NoteEditPage, NoteDetailViewModel>(this, "DetailPage");
            MessagingCenter.Unsubscribe<NotesPage, Note>(this, "DetailPage");
            MessagingCenter.Unsubscribe<NoteDetailPage, NoteDetailViewModel>(this, "DetailPage");
            MessagingCenter.Unsubscribe<LoginViewModel, User>(this, "LogoutSuccess");
            MessagingCenter.Unsubscribe<NotesPage>(this, "Login Again");
            MessagingCenter.Unsubscribe<LoginAgainPage>(this, "Login Again");
            MessagingCenter.Unsubscribe<NotePermissionPage, NoteDetailViewModel>(this, "openNoteEdit");
        }
    }
}
