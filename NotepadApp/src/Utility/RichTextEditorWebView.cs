/*
 * A WebView that stops in-view navigation to any URL beginning with "http" and hands it to the
 * system launcher, while other schemes still load inside the view.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NotepadApp.Utility
{
    public class RichTextEditorWebView : WebView
    {
        public RichTextEditorWebView()
        {
            Navigating += WebView_Navigating;
        }

        private async void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (!e.Url.ToLower().StartsWith("http") && !e.Url.ToLower().StartsWith("https"))
                return;

            // Cancel is set before the await because this async void handler returns to its caller
            // at the first await.
            e.Cancel = true;
            await Launcher.OpenAsync(new System.Uri(e.Url));
        }
    }
}
