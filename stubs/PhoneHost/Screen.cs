// Stand-in for the phone: draws the current screen as text (page title, toolbar, visible views in
// tree order, list rows, web views, a popup over the page, an open alert) and numbers what the
// user can act on. Rendering also lays the page and each list row out, so views have positions.
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    sealed class Target
    {
        public int Number;
        public string Text;      // what the user names it by
        public Element Element;  // the view, toolbar item, list row's cell, or the web view of a link
        public Target Row;       // the list row it sits in
        public ListView List;    // set for a list row
        public int Index;        // the row's index
        public string Href;      // set for a link
    }

    sealed class ScreenText
    {
        public readonly List<string> Lines = new List<string>();
        public readonly List<Target> Targets = new List<Target>();
        public bool Interactive = true;   // false for what a popup or an alert covers
        public string Text => string.Join("\n", Lines);

        public string Add(Target target, string text)
        {
            if (!Interactive) return text;
            Targets.Add(target);
            target.Number = Targets.Count;
            return $"[{target.Number}] {text}";
        }
    }

    public sealed partial class Phone
    {
        const double RowHeight = 48;

        ScreenText Render()
        {
            var s = new ScreenText();
            var page = TopPage();
            var popup = Popups.LastOrDefault();
            if (page == null) return s;
            s.Interactive = popup == null && dialogs.Count == 0;
            s.Lines.Add($"== {(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title)} ==");
            var toolbar = new List<string>();
            for (var p = page; p != null; p = p.Parent as Page)   // the toolbar shows the items of the page and its containers
                toolbar.AddRange(p.ToolbarItems.Select(i => s.Add(new Target { Text = i.Text, Element = i }, i.Text + (i.Order == ToolbarItemOrder.Secondary ? " (more)" : ""))));
            if (toolbar.Count > 0) s.Lines.Add("toolbar: " + string.Join(" | ", toolbar));
            RenderPage(s, page);
            if (popup != null)
            {
                s.Interactive = dialogs.Count == 0;
                s.Lines.Add("--- popup ---");
                RenderPage(s, popup);
            }
            if (dialogs.FirstOrDefault() is AlertArguments alert)
                s.Lines.AddRange(new[] { $"--- alert: {alert.Title} ---", alert.Message }.Where(l => !string.IsNullOrEmpty(l)));
            if (dialogs.FirstOrDefault() is ActionSheetArguments sheet)
                s.Lines.Add($"--- action sheet: {sheet.Title} ---");
            if (dialogs.Count > 0) s.Lines.Add("answer: " + string.Join(" | ", Buttons(dialogs[0])));
            return s;
        }

        void RenderPage(ScreenText s, Page page)
        {
            Prepare(page);
            // The page is laid out at the fixed ScreenWidth by ScreenHeight on every render, not
            // at the size of a real display.
            page.Layout(new Rectangle(0, 0, ScreenWidth, ScreenHeight));
            page.ForceLayout();
            foreach (var child in ((IElementController)page).LogicalChildren) RenderView(s, child, s.Lines, null);
        }

        static bool Tappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        static string Flat(string text) => Regex.Replace(text ?? "", @"\s*\n\s*", " / ").Trim();
        static string LabelText(Label label) => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(span => span.Text)) : label.Text;

        static string ImageName(ImageSource source) => source switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            FontImageSource f => f.Glyph,
            _ => "image",
        };

        // The visible label texts under an element (or its images' names).
        static IEnumerable<string> Texts(Element element, bool images = false)
        {
            if (element is VisualElement v && !v.IsVisible) return Enumerable.Empty<string>();
            var own = element is Label l && !string.IsNullOrWhiteSpace(LabelText(l)) ? new[] { Flat(LabelText(l)) }
                : images && element is Image i ? new[] { ImageName(i.Source) } : Enumerable.Empty<string>();
            return own.Concat(((IElementController)element).LogicalChildren.SelectMany(c => Texts(c, images)));
        }

        static string TappableText(View view) => string.Join(" ", Texts(view).DefaultIfEmpty(string.Join(" ", Texts(view, images: true))));

        // A switch is named by the label before it in its layout.
        static string Caption(Element element)
        {
            var siblings = ((IElementController)element.Parent)?.LogicalChildren;
            var label = siblings?.Take(siblings.IndexOf(element)).OfType<Label>().LastOrDefault(l => l.IsVisible && !string.IsNullOrEmpty(LabelText(l)));
            return label == null ? "" : Flat(LabelText(label));
        }

        void RenderView(ScreenText s, Element element, List<string> into, Target row)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            void Add(string name, string line) =>
                into.Add(s.Add(new Target { Text = name, Element = element, Row = row }, line) + (element is VisualElement { IsEnabled: false } ? " (disabled)" : ""));
            switch (element)
            {
                case Label label when !Tappable(label):
                    if (!string.IsNullOrEmpty(LabelText(label))) into.Add(row == null ? LabelText(label) : Flat(LabelText(label)));
                    break;
                case InputView input:   // Entry, Editor, SearchBar
                    var kind = input is SearchBar ? "search" : input is Editor ? "editor" : "entry";
                    var text = input is Entry { IsPassword: true } ? new string('*', input.Text?.Length ?? 0) : input.Text;
                    Add(input.Placeholder ?? "", $"{kind} \"{input.Placeholder}\": {text}");
                    break;
                case Switch sw:
                    Add(Caption(sw), $"switch \"{Caption(sw)}\": " + (sw.IsToggled ? "on" : "off"));
                    break;
                case Picker picker:
                    var chosen = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "(none)";
                    Add(picker.Title ?? "", $"picker \"{picker.Title}\": {chosen} ({picker.Items.Count} items)");
                    break;
                case Button button:
                    Add(button.Text ?? "", "button: " + button.Text);
                    break;
                case ImageButton imageButton:
                    Add(ImageName(imageButton.Source), "image button: " + ImageName(imageButton.Source));
                    break;
                case View view when Tappable(view):
                    Add(TappableText(view), "tappable: " + TappableText(view));
                    break;
                case ListView list:
                    RenderList(s, list, into);
                    break;
                case WebView web:
                    RenderWeb(s, web, into);
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren) RenderView(s, child, into, row);
                    break;
            }
        }

        // One line a row from the realized cells, each laid out at its row's place in the list.
        void RenderList(ScreenText s, ListView list, List<string> into)
        {
            // Every cell the ListView has realized is listed and laid out, stacked one under
            // another with no scrolling. A real list shows only the rows that fit on the screen.
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            into.Add($"list: {cells.Count} rows");
            var width = list.Width > 0 ? list.Width : ScreenWidth;
            double y = 0;
            for (var i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                var view = (cell as ViewCell)?.View;
                var text = view != null ? string.Join(" | ", Texts(view))
                    : cell is TextCell t ? string.Join(" | ", new[] { t.Text, t.Detail }.Where(x => !string.IsNullOrEmpty(x)))
                    : cell.BindingContext?.ToString();
                var row = new Target { Text = text, Element = cell, List = list, Index = i };
                var parts = new List<string> { s.Add(row, text) };
                if (view != null)
                {
                    Prepare(view);
                    var height = list.RowHeight > 0 ? list.RowHeight : list.HasUnevenRows ? view.Measure(width, double.PositiveInfinity).Request.Height : RowHeight;
                    view.Layout(new Rectangle(0, y, width, height));
                    y += height;
                    var inside = new List<string>();
                    RenderView(s, view, inside, row);
                    parts.AddRange(inside.Where(p => p.StartsWith("[")));   // the labels are the row's text already
                }
                into.Add("  " + string.Join(" | ", parts) + (list.SelectedItem != null && Equals(list.SelectedItem, cell.BindingContext) ? " (selected)" : ""));
            }
        }

        static readonly HashSet<string> Blocks = new HashSet<string>
        {
            "p", "div", "br", "li", "ul", "ol", "h1", "h2", "h3", "h4", "h5", "h6", "tr", "table", "blockquote", "pre", "hr", "section", "header", "footer",
        };

        /// <summary>
        /// Only the HTML's text and links are read. Script, style and head elements are skipped and
        /// nothing runs, unlike a real web view, which runs scripts and applies styles.
        /// </summary>
        static void HtmlText(HtmlNode node, StringBuilder text, List<(string Text, string Href)> links)
        {
            foreach (var child in node.ChildNodes)
            {
                if (child.NodeType == HtmlNodeType.Text) text.Append(Regex.Replace(HtmlEntity.DeEntitize(child.InnerText), @"\s+", " "));
                if (child.NodeType != HtmlNodeType.Element || child.Name is "script" or "style" or "head") continue;
                var block = Blocks.Contains(child.Name);
                text.Append(block ? "\n" : "");
                HtmlText(child, text, links);
                text.Append(block ? "\n" : "");
                if (child.Name == "a" && child.GetAttributeValue("href", null) is string href)
                    links.Add((Regex.Replace(HtmlEntity.DeEntitize(child.InnerText), @"\s+", " ").Trim(), href));
            }
        }

        void RenderWeb(ScreenText s, WebView web, List<string> into)
        {
            if (web.Source is HtmlWebViewSource html)
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(html.Html ?? "");
                var text = new StringBuilder();
                var links = new List<(string Text, string Href)>();
                HtmlText(doc.DocumentNode, text, links);
                into.Add("web view:");
                into.AddRange(text.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).Select(l => "  " + l));
                into.AddRange(links.Select(link => "  " + s.Add(new Target { Text = link.Text, Element = web, Href = link.Href }, $"link: {link.Text} ({link.Href})")));
            }
            else if (web.Source is UrlWebViewSource url)
            {
                // A page loaded from a URL is not drawn. Only its address, a missing asset file,
                // and the editor content kept by the script hooks are shown.
                var state = Hook(web);
                into.Add($"web view: {url.Url}" + (state.Missing ? " (not found)" : ""));
                if (state.Content != null) into.Add("  editor content: " + state.Content.Replace("\r", "").Replace("\n", "\\n"));
            }
        }
    }
}
