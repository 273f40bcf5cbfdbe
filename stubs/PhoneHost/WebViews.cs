// Stand-in for the phone: the Android WebView behind Xamarin.Forms' WebView. Loads the app's
// file:///android_asset/ pages from the Assets folder beside the program, and plays the rich text
// editor page: setEditorContent("...") keeps the HTML, getEditorContent() returns it as Android
// returns a JavaScript string (JSON in double quotes).
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PhoneHost
{
    public sealed partial class Phone
    {
        const string AssetPrefix = "file:///android_asset/";

        sealed class WebState
        {
            public bool Missing;
            public string Content;   // the editor's HTML once the page set or the user typed it
        }

        readonly ConditionalWeakTable<WebView, WebState> webViews = new ConditionalWeakTable<WebView, WebState>();

        WebState Hook(WebView web)
        {
            if (webViews.TryGetValue(web, out var state)) return state;
            state = new WebState();
            webViews.Add(web, state);
            var controller = (IWebViewController)web;
            controller.EvalRequested += (sender, e) => RunScript(state, e.Script);
            controller.EvaluateJavaScriptRequested += script => Task.FromResult(RunScript(state, script));
            web.PropertyChanged += (sender, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) ui.Enqueue(() => Load(web, state)); };
            ui.Enqueue(() => Load(web, state));   // later, as a renderer would: the page may still add handlers
            return state;
        }

        static void Load(WebView web, WebState state)
        {
            state.Content = null;
            state.Missing = false;
            if (!(web.Source is UrlWebViewSource source) || string.IsNullOrEmpty(source.Url)) return;
            var controller = (IWebViewController)web;
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, source.Url);
            controller.SendNavigating(navigating);
            if (navigating.Cancel) return;
            if (source.Url.StartsWith(AssetPrefix, StringComparison.OrdinalIgnoreCase))
                state.Missing = !File.Exists(Path.Combine(AppContext.BaseDirectory, "Assets", Uri.UnescapeDataString(source.Url[AssetPrefix.Length..])));
            controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, source.Url,
                state.Missing ? WebNavigationResult.Failure : WebNavigationResult.Success));
        }

        // A tapped link: the app may cancel it in Navigating (and open it elsewhere); otherwise the web view goes there.
        static void FollowLink(WebView web, string href)
        {
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = href }, href);
            ((IWebViewController)web).SendNavigating(navigating);
            if (!navigating.Cancel) web.Source = new UrlWebViewSource { Url = href };
        }

        static string RunScript(WebState state, string script)
        {
            var set = Regex.Match(script ?? "", @"setEditorContent\(\s*(""|')((?:\\.|(?!\1)[^\\])*)\1", RegexOptions.Singleline);
            if (set.Success) state.Content = JsDecode(set.Groups[2].Value);
            return script?.Contains("getEditorContent") == true ? JsonString(state.Content ?? "") : "null";
        }

        // `editor <html>`: the user types into the rich text editor on the screen.
        void SetEditor(string html)
        {
            var page = (Page)Popups.LastOrDefault() ?? TopPage();
            var web = page == null ? null : Visible(page).OfType<WebView>().FirstOrDefault(w => w.Source is UrlWebViewSource);
            if (web == null) throw new CommandException("there is no editor on this screen");
            Hook(web).Content = html;
        }

        static IEnumerable<Element> Visible(Element element) => element is VisualElement { IsVisible: false } ? Enumerable.Empty<Element>()
            : ((IElementController)element).LogicalChildren.SelectMany(Visible).Prepend(element);

        // A JavaScript string literal's escapes: \" \' \\ \/ \n \r \t \b \f \v \0 \xXX \uXXXX and line continuations.
        static string JsDecode(string literal) => Regex.Replace(literal, @"\\(u[0-9a-fA-F]{4}|x[0-9a-fA-F]{2}|\r\n|[\s\S])", m => m.Groups[1].Value switch
        {
            "n" => "\n", "r" => "\r", "t" => "\t", "b" => "\b", "f" => "\f", "v" => "\v", "0" => "\0", "\n" or "\r\n" or "\r" => "",
            var e when e.Length > 2 => ((char)Convert.ToInt32(e[1..], 16)).ToString(),
            var e => e,
        });

        // A string as JSON.stringify writes it, which is how Android hands back a script's string result.
        static string JsonString(string value) => "\"" + string.Concat(value.Select(c => c switch
        {
            '"' => "\\\"", '\\' => "\\\\", '\n' => "\\n", '\r' => "\\r", '\t' => "\\t", '\b' => "\\b", '\f' => "\\f",
            _ when c < ' ' => $"\\u{(int)c:x4}",
            _ => c.ToString(),
        })) + "\"";
    }
}
