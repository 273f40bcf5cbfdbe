using NotepadApp.Controls;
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
    [DesignTimeVisible(false)]
    public partial class NotesPage : ContentPage
    {
        private SearchBar svNotes;
        private ListView lvNotes;

        public NotesPage()
        {
            InitializeComponent();
            if (LocalProfile.Password.Trim().Length == 0)
            {
                RichTextEditorWebView.editorWebView.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
            }
        }

        private async void lvNotes_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (lvNotes.SelectedItem != null)
            {
                bool status = RichTextEditorWebView.IsEditorReady;
                if(status)
                await Navigation.PushAsync(new DetailsPage(null, this, (NoteEntry)lvNotes.SelectedItem));

                lvNotes.SelectedItem = null;
            }
        }

        private async void FloatingActionButton_Clicked(object sender, EventArgs e)
        {
            bool status = RichTextEditorWebView.IsEditorReady;
            if(status)
            await Navigation.PushAsync(new DetailsPage(null, this));
        }

        private void tbPlaceholder_Clicked(object sender, EventArgs e)
        {
            lvNotes.SelectedItem = null;
            lbDone.Text = "";
            svNotes.IsVisible = !svNotes.IsVisible;
            svNotes.Text = "";
            svNotes.Focus();

            initialUpdateList();
            getlvLabel();
        }

        private void tbBack_Clicked(object sender, EventArgs e)
        {
            lvNotes.SelectedItem = null;
            svNotes.Text = "";
            lbDone.Text = "";
            svNotes.IsVisible = !svNotes.IsVisible;
            if (svNotes.IsVisible)
            {
                svNotes.Focus();
            }
            getlvLabel();

        }

        void svNotes_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e) => getlvLabel();

        private void InitializeComponent()
        {
            SetBinding(TitleProperty, new Binding("."));
            Visual = VisualMarker.Default;

            var tbPlaceholder = new ToolbarItem { Text = "", IconImageSource = "" };
            tbPlaceholder.Clicked += tbPlaceholder_Clicked;
            ToolbarItems.Add(tbPlaceholder);

            var tbBack = new ToolbarItem { Text = "", IconImageSource = "" };
            tbBack.Clicked += tbBack_Clicked;
            ToolbarItems.Add(tbBack);

            var tbAdd = new ToolbarItem { Text = "", IconImageSource = "" };
            tbAdd.Clicked += FloatingActionButton_Clicked;
            ToolbarItems.Add(tbAdd);

            svNotes = new SearchBar
            {
                Placeholder = "",
                IsVisible = false
            };
            svNotes.TextChanged += svNotes_TextChanged;
            svNotes.SetBinding(SearchBar.SearchCommandProperty, new Binding("."));
            svNotes.SetBinding(SearchBar.SearchCommandParameterProperty, new Binding(".", source: svNotes));

            var statusTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("."),
                Value = ""
            };
            statusTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });

            var lbStatus = new Label
            {
                Text = "",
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
            lvNotes.ItemSelected += lvNotes_ItemSelected;
            lvNotes.SetBinding(ListView.RefreshCommandProperty, new Binding("."));
            lvNotes.SetBinding(ListView.IsRefreshingProperty, new Binding(".", BindingMode.OneWay));
            lvNotes.SetBinding(ListView.ItemsSourceProperty, new Binding("."));

            Content = new StackLayout
            {
                Children = { svNotes, lbStatus, lvNotes }
            };
        }
    }
}
