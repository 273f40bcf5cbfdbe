/*
 * Edits one note in a modal page, using a web-view rich text editor or plain Entry and Editor
 * controls depending on the note's type. The constructor picks the layout and bindings; for rich
 * text, content is pushed into the page's script after the web view loads and read back from it on
 * save. Save and delete send MessagingCenter messages carrying the shared view model, then close
 * the modal.
 */
using System;
using System.ComponentModel;
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.ViewModels;
using Xamarin.Forms;


namespace NotepadApp.Views
{
    [DesignTimeVisible(false)]
    public partial class NoteEditPage : ContentPage
    {
        readonly NoteDetailViewModel viewModel;

        public NoteEditPage(NoteDetailViewModel viewModel)
        {
            InitializeComponent();

            // The same view model is the binding source for the "Note.Title" and "Note.Content"
            // paths and the object every handler changes.
            BindingContext = this.viewModel = viewModel;

            if (viewModel.Note.Type == NoteType.RichText) {
                stackRichText.IsVisible = true;

                var editorPagePath = DependencyService.Get<IDeviceUtility>().GetResourceFolderPath() + @"/notepad/notepad.html";

                webviewText.Source = editorPagePath;
                // Script can only be called after the editor page has loaded, so the content is
                // injected from the Navigated handler.
                webviewText.Navigated += HandleNavigated;

                entNoteTitle.SetBinding(Entry.TextProperty, new Binding("Note.Title"));
            } else {
                this.scrollview.IsVisible = true;

                entPlainTitle.SetBinding(Entry.TextProperty, new Binding("Note.Title"));
                edPlainText.SetBinding(Editor.TextProperty, new Binding("Note.Content"));
            }

            // The button offers the type the note does not currently have.
            btnToggleType.Text = this.viewModel.Note.Type == NoteType.RichText ? "Make Plain Text" : "Make Rich Text";

            if (viewModel.Note.IsNew) {
                Title = "New Note";
            }
        }

        private void HandleNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Escaping lets the content sit inside the double-quoted script literal built on the
            // next line.
            var escapedContent = StringUtil.JavaScriptStringEncode(viewModel.Note.Content);

            webviewText.Eval($"setEditorContent(\"{escapedContent}\");");

        }


        async void OnCancelClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }


        async void OnSaveClicked(object sender, EventArgs args)
        {
            switch (this.viewModel.Note.Type) {
                case NoteType.RichText:
                    try {
                        // The editor returns its HTML as an encoded script string, which is
                        // decoded before storing.
                        var html = await webviewText.EvaluateJavaScriptAsync("getEditorContent();");

                        var decoded = StringUtil.JavaScriptStringDecode(html, false);

                        this.viewModel.Note.Content = decoded;
                    } catch (Exception) { }
                    break;
            }



            MessagingCenter.Send(this, "UpdateNote", this.viewModel);
            await Navigation.PopModalAsync();
        }


        async void OnDeleteClicked(object sender, EventArgs e)
        {
            // New notes close without a prompt and without a DeleteNote message.
            if (!viewModel.Note.IsNew)
            {
                var answer = await DisplayAlert("Delete", "Delete " + viewModel.Note.Title + "?", "Yes", "No");
                if (!answer)
                {
                    return;
                }

                MessagingCenter.Send(this, "DeleteNote", this.viewModel);
            }

            await Navigation.PopModalAsync();
        }

        void OnChangePermissionsClicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new NavigationPage(new NotePermissionPage(this.viewModel)));
        }

        void OnChangeTypeClicked(object sender, EventArgs e)
        {
            if (this.viewModel.Note.Type == NoteType.RichText)
            {
                this.viewModel.Note.Type = NoteType.PlainText;
                // For example, "a<!-div-!>b<br>c" becomes "a\nb\nc".
                this.viewModel.Note.Content = this.viewModel.Note.Content.Replace("<!-div-!>", "\n").Replace("<br>", "\n");

            }
            else
            {
                this.viewModel.Note.Type = NoteType.RichText;

                this.viewModel.Note.Content = this.viewModel.Note.Content.Replace("\n", "<!-div-!>");
            }

            // The page is replaced so the constructor rebuilds the layout for the new type.
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new NoteEditPage(this.viewModel)));
        }
    }
}
