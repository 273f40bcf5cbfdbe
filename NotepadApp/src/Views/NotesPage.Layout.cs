/*
 * Builds the notes page in code: toolbar items for Search, Help and Add, a hidden search bar, an
 * empty-list label and a pull-to-refresh list, bound to view model members by name; rows come from
 * CreateNoteCell.
 */
using NotepadApp.Models;
using NotepadApp.Services;
using NotepadApp.Utility;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NotepadApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotesPage : ContentPage
    {
        private SearchBar svNotes;
        private ListView lvNotes;

        /// <summary>
        /// The label starts hidden and its trigger shows it only while Notes.Count is 0; a
        /// submitted search passes the bar's own Text to SearchNotes, and IsBusy drives the refresh
        /// spinner one way.
        /// </summary>
        private void InitializeComponent()
        {
            SetBinding(TitleProperty, new Binding("PageTitle"));
            Visual = VisualMarker.Default;

            var tbSearch = new ToolbarItem { Text = "Search", IconImageSource = "" };
            tbSearch.Clicked += SearchButton_Clicked;
            ToolbarItems.Add(tbSearch);

            var tbHelp = new ToolbarItem { Text = "Help", IconImageSource = "" };
            tbHelp.Clicked += HelpButton_Clicked;
            ToolbarItems.Add(tbHelp);

            var tbAdd = new ToolbarItem { Text = "Add", IconImageSource = "" };
            tbAdd.Clicked += AddItem_Clicked;
            ToolbarItems.Add(tbAdd);

            svNotes = new SearchBar
            {
                Placeholder = "Search",
                IsVisible = false
            };
            svNotes.TextChanged += searchBar_TextChanged;
            svNotes.SetBinding(SearchBar.SearchCommandProperty, new Binding("SearchNotes"));
            svNotes.SetBinding(SearchBar.SearchCommandParameterProperty, new Binding("Text", source: svNotes));

            var statusTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Notes.Count"),
                Value = 0
            };
            statusTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });

            var lbStatus = new Label
            {
                Text = "No notes",
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                Padding = new Thickness(25, 10),
                IsVisible = false
            };
            lbStatus.Triggers.Add(statusTrigger);

            lvNotes = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(CreateNoteCell),
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lvNotes.ItemSelected += OnSelectionChanged;
            lvNotes.SetBinding(ListView.RefreshCommandProperty, new Binding("LoadNotesCommand"));
            lvNotes.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
            lvNotes.SetBinding(ListView.ItemsSourceProperty, new Binding("Notes"));

            Content = new StackLayout
            {
                Children = { svNotes, lbStatus, lvNotes }
            };
        }

        private Cell CreateNoteCell()
        {
            var title = new Label { FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) };
            title.SetBinding(Label.TextProperty, "Title");

            var age = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
            age.SetBinding(Label.TextProperty, "Age");

            var menuButton = new ImageButton { Source = "menu.png", HorizontalOptions = LayoutOptions.End, WidthRequest = 40 };
            menuButton.Clicked += MenuBtn_Clicked;

            return new ViewCell
            {
                View = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(15, 10),
                    Children =
                    {
                        new StackLayout { Children = { title, age }, HorizontalOptions = LayoutOptions.FillAndExpand },
                        menuButton
                    }
                }
            };
        }
    }
}
