/*
 * Lists the current user's active notes from the SQLite service, oldest first, and opens pages to
 * add or edit a note. The list loads once, when the page is built; the edit button passes the
 * tapped note's Id to the edit page.
 */
using NotepadApp.Models;
using NotepadApp.Services.SQLiteDB;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NotepadApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotesPage : ContentPage
    {
        public NotesPage()
        {
            InitializeComponent();


            // Must run after InitializeComponent, which creates NotesMgtListView.
            InitializeNotes();

        }

        ISQLiteDbService<Notes> srv;

        private void InitializeNotes()
        {
            srv = DependencyService.Get<ISQLiteDbService<Notes>>();
            // All rows are fetched, then filtered in memory; the query runs when the list view
            // enumerates it.
            NotesMgtListView.ItemsSource = srv.GetAll()
                            .Where(ind => ind.UserName == LocalProfile.CurrentUser.UserName)
                            .Where(ind => ind.IsActive == true)
                            .OrderBy(o => o.DateCreated);
        }

        private async void AddNotes_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AddNotes());
        }

        private void Edit_Clicked(object sender, EventArgs e)
        {
            var item = (ImageButton)sender;
            // The button's CommandParameter carries the note bound to its row.
            var selectedRow = item.CommandParameter as Notes;

            App.Current.MainPage.Navigation.PushAsync(new UpdateNotes(selectedRow.Id));
        }

        private void Delete_Clicked(object sender, EventArgs e)
        {
          
        }
    }
}
