/*
 * A WebView that sends http and https navigations to the system browser and lets navigations with
 * any other scheme go ahead inside the view.
 */
namespace NotepadApp.Helpers;

public class RichTextEditorWebView : WebView
{

    public RichTextEditorWebView()
    {
        this.Navigating += OpenUrlInBrowser;
    }

    private async void OpenUrlInBrowser(object sender, WebNavigatingEventArgs e)
    {
        if (e.Url.ToLower().StartsWith("http://") || e.Url.ToLower().StartsWith("https://"))
        {
            e.Cancel = true;
            await Launcher.OpenAsync(new Uri(e.Url));
        }
    }
}
