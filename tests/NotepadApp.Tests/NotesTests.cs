using NotepadApp.Common.Interfaces;
using NotepadApp.Services.Interfaces;
using NotepadApp.ViewModels;
using NotepadApp.Views;
using Xamarin.Forms;

namespace NotepadApp.Tests;

public class NotesTests : PhoneTest
{
    public NotesTests(ServerFixture server) : base(server) { }

    const string RichContent = "<p>Buy <b>milk</b></p><script>steal()</script><img src=\"x.png\" onerror=\"steal()\">";

    [Fact]
    public void PlainAndRichNotesAreAddedAndListed()
    {
        AddNote("Shopping", "<p>Buy <b>milk</b></p>");
        // Switching to plain text and leaving Title empty makes the app give the note an "Untitled
        // " title.
        var screen = Do("tap Add", "tap Make Plain Text", "type Note first line", "tap Save");

        Assert.Contains("Untitled ", screen);
        Assert.Contains("Shopping", screen);
        var notes = StoredNotes();
        // The rich note's content is stored exactly as it was entered in the editor.
        Assert.Equal("<p>Buy <b>milk</b></p>", notes.Single(n => n.Type == NoteType.RichText).Content);
        var plain = notes.Single(n => n.Type == NoteType.PlainText);
        Assert.Equal("first line", plain.Content);
        Assert.StartsWith("Untitled ", plain.Title);
    }

    [Fact]
    public void TheDetailPageShowsAccessTimeAndSanitizedContent()
    {
        AddNote("Shopping", RichContent);
        var screen = Do("select Shopping");

        // A new note shows Private access in the detail header.
        Assert.Contains("Note Private | Updated: ", screen);
        Assert.Contains("Buy milk", screen);
        // The WebView named noteWebView holds the rendered HTML: formatting tags stay, while the
        // script element and the onerror handler are removed.
        var html = ((HtmlWebViewSource)phone.CurrentPage.FindByName<WebView>("noteWebView").Source).Html;
        Assert.Contains("<b>milk</b>", html);
        Assert.DoesNotContain("<script", html);
        Assert.DoesNotContain("onerror", html);
    }

    [Fact]
    public void ANoteIsEditedAndItsTypeChangedBothWays()
    {
        AddNote("Shopping", "<p>milk</p>");
        // "editor ..." replaces the whole rich editor content.
        Do("select Shopping", "tap Edit", "editor <p>milk and eggs</p>", "tap Save");
        Assert.Equal("<p>milk and eggs</p>", StoredNotes().Single().Content);
        // "screen" re-renders the current page without acting, showing that the detail page now
        // has the edited text.
        Assert.Contains("milk and eggs", Do("screen"));

        Do("tap Edit", "tap Make Plain Text", "type Note eggs only", "tap Save");
        Assert.Equal((NoteType.PlainText, "eggs only"), (StoredNotes().Single().Type, StoredNotes().Single().Content));

        // Switching back to rich text and saving changes only the type.
        Do("tap Edit", "tap Make Rich Text", "tap Save");
        Assert.Equal(NoteType.RichText, StoredNotes().Single().Type);
    }

    [Fact]
    public void NotesAreDeletedFromTheDetailPageTheEditPageAndThePopupMenuAfterConfirming()
    {
        AddNote("One", "<p>1</p>");
        AddNote("Two", "<p>2</p>");
        AddNote("Three", "<p>3</p>");

        // Answering No keeps all three notes; back returns to the list.
        Do("select One", "tap Delete", "answer No", "back");
        Assert.Equal(3, StoredNotes().Count);
        Assert.DoesNotContain("One", Do("select One", "tap Delete", "answer Yes"));

        var screen = Do("select Two", "tap Edit", "tap Delete", "answer Yes");
        Assert.Contains("== Notes ==", screen);
        Assert.DoesNotContain("Two", screen);

        // "Three > menu.png" opens the row's popup menu; answering No keeps Three.
        Do("tap Three > menu.png", "tap Delete", "answer No");
        Assert.Single(StoredNotes());
        Assert.Contains("No notes", Do("tap Three > menu.png", "tap Delete", "answer Yes"));

        Assert.Empty(StoredNotes());
        // Every deleted note, whichever page it was deleted from, lands in the recycle table;
        // sorting the titles makes the comparison independent of deletion order.
        Assert.Equal(new[] { "One", "Three", "Two" }, Get<ISQLiteDBService>().GetRecycleNotesAsync().Result.Select(r => r.Title).OrderBy(t => t));
    }

    [Fact]
    public void AccessPasswordAndSharedEditAreSetOnThePermissionPage()
    {
        AddNote("Diary", "<p>dear diary</p>");
        // Turning on Password protected and Share note reveals their fields; "Shared with" sets
        // QuickEditPassword.
        Do("select Diary", "tap Permission", "toggle Password protected", "type Password secret",
            "toggle Share note", "type Shared with letmein", "tap Save");

        var note = StoredNotes().Single();
        Assert.Equal(NoteAccess.PasswordProtected, note.Access);
        Assert.Equal("secret", note.Password);
        Assert.True(note.QuickEdit);
        Assert.Equal("letmein", note.QuickEditPassword);
        // With QuickEdit on, the header also shows the Edit and Delete labels.
        Assert.Contains("Note Password Protected | Edit | Delete | Updated:", Do("screen"));

        // Cancel on the permission page discards the Public switch and the new password, so the
        // final Save keeps the earlier values.
        Do("tap Edit", "tap Permissions", "toggle Public", "type Password other", "tap Cancel", "tap Save");
        note = StoredNotes().Single();
        Assert.Equal(NoteAccess.PasswordProtected, note.Access);
        Assert.Equal("secret", note.Password);
    }

    [Fact]
    public void OnlyOneAccessSwitchIsOnAndTheOnSwitchCannotBeTurnedOff()
    {
        AddNote("Diary", "<p>x</p>");
        // Private is already on for a new note, and toggling it does not turn it off.
        var screen = Do("select Diary", "tap Permission", "toggle Private");
        Assert.Contains("switch \"Private\": on", screen);

        // Turning Public on switches the other two access switches off.
        screen = Do("toggle Public");
        Assert.Contains("switch \"Private\": off", screen);
        Assert.Contains("switch \"Public\": on", screen);
        Assert.Contains("switch \"Password protected\": off", screen);

        Do("tap Save");
        Assert.Equal(NoteAccess.Public, StoredNotes().Single().Access);
    }

    [Fact]
    public void ANoteIsSharedAsTextAndTheLinkAsksALocalUserToSignIn()
    {
        AddNote("Shopping", "<div>Buy <b>milk</b></div>");
        Do("select Shopping", "tap Share", "tap 分享内容");
        // The shared text comes from the HTML with each div on its own line, giving "Buy\nmilk\n".
        Assert.Contains("[phone] share: title=Shopping; subject=Shopping; text=Buy\nmilk\n; uri=", phone.Output);

        // A local user has no server link to share, so an alert appears, and one of its answers
        // opens the Login page.
        Assert.Contains("--- alert: 提示 ---", Do("tap 分享链接"));
        Assert.Contains("== Login ==", Do("answer 登录账号"));
    }

    [Fact]
    public void SearchNarrowsTheListAndClearingItRestoresIt()
    {
        AddNote("Groceries", "<p>x</p>");
        AddNote("Work plan", "<p>groceries are not in the title</p>");
        // The text after "list: 2 rows" lists one row per line; the first row is Work plan, the
        // newer note.
        Assert.Contains("Work plan |", Do("screen").Split("list: 2 rows")[1].Split('\n')[1]);

        // "GROC" matches Groceries regardless of case but not Work plan, whose content contains
        // "groceries", so only titles are searched.
        var screen = Do("tap Search", "type Search GROC");
        Assert.Contains("list: 1 rows", screen);
        Assert.Contains("Groceries", screen);

        // Typing nothing into Search clears it and the full list returns.
        Assert.Contains("list: 2 rows", Do("type Search"));
    }

    [Fact]
    public void NotesSortByTitleWhenAskedAndOtherwiseNewestFirst()
    {
        AddNote("Banana", "<p>x</p>");
        AddNote("Apple", "<p>x</p>");
        AddNote("Cherry", "<p>x</p>");
        // By default the newest note comes first, which is the reverse of the order the notes were
        // added.
        Assert.Matches("Cherry[^\\n]*\\n[^\\n]*Apple[^\\n]*\\n[^\\n]*Banana", Do("screen"));

        // The NotesViewModel is reached through the root page of MainPage's detail NavigationPage;
        // selecting My Notes reloads the list with the new sort.
        var viewModel = (NotesViewModel)((NavigationPage)((MainPage)Application.Current.MainPage).Detail).RootPage.BindingContext;
        viewModel.SortBy = NoteSortBy.Title;
        Assert.Matches("Apple[^\\n]*\\n[^\\n]*Banana[^\\n]*\\n[^\\n]*Cherry", Do("menu", "select My Notes"));
    }

    [Fact]
    public void TheRowMenuOpensAtTheRowsButtonAndEachItemSendsItsMessage()
    {
        AddNote("First", "<p>1</p>");
        AddNote("Second", "<p>2</p>");
        var sent = new List<string>();
        // Each message is subscribed under "NotesPopupMenu: " plus its name, and the list records
        // the message together with the note title.
        foreach (var message in new[] { "DeleteItem", "ShareItem", "BookmarkItem", "NotesColorsChanged" })
            MessagingCenter.Subscribe<NotesPopupMenu, Note>(this, "NotesPopupMenu: " + message, (menu, note) => sent.Add(message + " " + note.Title));

        Do("tap Second > menu.png");
        var top = phone.CurrentPage.FindByName<Frame>("MenuFrame").TranslationY;
        Do("back", "tap First > menu.png");
        // First was added earlier, so it sits below Second in the newest-first list, and its menu
        // frame must open lower.
        Assert.True(phone.CurrentPage.FindByName<Frame>("MenuFrame").TranslationY > top);

        // Delete is answered No so First survives for the remaining taps, and each item sends its
        // message once.
        Do("tap Delete", "answer No", "tap First > menu.png", "tap Share", "back",
            "tap First > menu.png", "tap Bookmark", "back", "tap First > menu.png", "tap Colors");
        Assert.Equal(new[] { "DeleteItem First", "ShareItem First", "BookmarkItem First", "NotesColorsChanged First" }, sent);
    }

    [Fact]
    public async Task DeletingANoteKeepsACopyInTheRecycleTable()
    {
        var note = await Get<INoteService>().AddNoteAsync(new Note { Title = "Old", Content = "c", Number = "N-5", Type = NoteType.PlainText });
        await Get<INoteService>().DeleteNoteAsync(note.Id);

        var copy = Get<ISQLiteDBService>().GetRecycleNotesAsync().Result.Single();
        // The recycle copy keeps Number, title, content, type and both original timestamps.
        Assert.Equal(("N-5", "Old", "c", NoteType.PlainText, note.DateCreated, note.DateUpdated), (copy.Number, copy.Title, copy.Content, copy.Type, copy.DateCreated, copy.DateUpdated));
        // DateDeleted is set on deletion, compared in UTC here.
        Assert.True(DateTime.UtcNow - copy.DateDeleted < TimeSpan.FromMinutes(1));
        Assert.Null(await Get<INoteService>().GetNoteAsync(note.Id));
    }
}

public class NoteDisplayConverterTests
{
    /// <summary>
    /// Convert is called with null target type, parameter and culture; the result is cast to
    /// HtmlWebViewSource to read its Html.
    /// </summary>
    static string Html(Note note) => ((HtmlWebViewSource)new NotepadApp.Utility.NoteDisplayConverter().Convert(note, null, null, null)).Html;

    [Fact]
    public void RichContentLosesScriptsEventHandlersAndScriptUrls()
    {
        // The content mixes an event handler, a script URL with a leading space and mixed case, an
        // iframe, a form and two data URLs.
        var html = Html(new Note
        {
            Type = NoteType.RichText,
            Access = NoteAccess.Public,
            Content = "<p onclick=\"x()\">Hi <a href=\" JavaScript:x()\">a</a><a href=\"https://ok.example/\">b</a></p>"
                + "<iframe src=\"https://x\"></iframe><form><input></form><img src=\"data:image/png;base64,AA\"><img src=\"data:text/html,x\">"
        });

        Assert.Contains("Note Public", html);
        Assert.Contains("href=\"https://ok.example/\"", html);
        // An image data URL is kept, while the text/html data URL is removed.
        Assert.Contains("src=\"data:image/png;base64,AA\"", html);
        foreach (var gone in new[] { "onclick", "JavaScript:", "<iframe", "<form", "data:text/html" })
            Assert.DoesNotContain(gone, html);
    }

    [Fact]
    public void PlainContentAndTitlesAreEncoded()
    {
        var html = Html(new Note { Type = NoteType.PlainText, Access = NoteAccess.PasswordProtected, QuickEdit = true, Title = "<b>T</b>", Content = "1 < 2 <script>" });

        // The title is HTML-encoded inside the title element, and plain content is encoded inside
        // a pre block.
        Assert.Contains("<title>&lt;b&gt;T&lt;/b&gt;</title>", html);
        Assert.Contains("<pre>1 &lt; 2 &lt;script&gt;</pre>", html);
        Assert.Contains("Note Password Protected", html);
        Assert.Contains("Edit", html);
    }
}
