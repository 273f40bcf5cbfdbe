/*
 * Unit tests for helpers that need no phone: JavaScript string escaping, HTML to text, relative
 * times, time zone conversion, and the SQLite store for notes, users, recycled notes and local
 * profiles. The assembly attribute below turns off parallel runs for every test in the assembly;
 * the phone tests share process-wide state such as DependencyService, Application.Current and the
 * NOTEPAD_API_URL variable. SQLiteDBServiceTests gives each test its own temporary database file
 * and deletes it afterwards.
 */
using NotepadApp.Common.Implementations;
using NotepadApp.Common.Utilities;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NotepadApp.Tests;

public class JavaScriptStringTests
{
    [Fact]
    public void EncodeEscapesQuotesControlAndHtmlCharacters()
    {
        Assert.Equal(@"a\""b\\c\n\t\u003cp\u003e\u0026\u2028", StringUtil.JavaScriptStringEncode("a\"b\\c\n\t<p>&\u2028"));
        // Null input returns an empty string rather than null.
        Assert.Equal("", StringUtil.JavaScriptStringEncode(null));
        var plain = "nothing to escape";
        // Assert.Same shows that text needing no escapes comes back as the very same instance,
        // with no new string built.
        Assert.Same(plain, StringUtil.JavaScriptStringEncode(plain));
    }

    [Fact]
    public void DecodeReversesEscapesAndKeepsUnknownOnes()
    {
        // \' decodes to a single quote even though the encoder never produces it.
        Assert.Equal("a\"b\\c\nd\te'", StringUtil.JavaScriptStringDecode(@"a\""b\\c\nd\te\'"));
        // An unknown escape such as \q is kept as both characters.
        Assert.Equal(@"\q stays", StringUtil.JavaScriptStringDecode(@"\q stays"));
        Assert.Equal("A<", StringUtil.JavaScriptStringDecode(@"\u0041\u003c"));
        Assert.Equal(@"\uZZZZ", StringUtil.JavaScriptStringDecode(@"\uZZZZ"));
        Assert.Equal(@"\u12", StringUtil.JavaScriptStringDecode(@"\u12"));
    }

    [Fact]
    public void DecodeStripsOneQuoteFromEachEndOnlyWhenAsked()
    {
        // Without the flag, the surrounding quotes stay in the result.
        Assert.Equal("\"<b>x</b>\"", StringUtil.JavaScriptStringDecode("\"<b>x</b>\""));
        Assert.Equal("<b>x</b>", StringUtil.JavaScriptStringDecode("\"<b>x</b>\"", true));
        // The flag strips exactly one quote from each end: quote, quote, x, quote becomes quote,
        // x.
        Assert.Equal("\"x", StringUtil.JavaScriptStringDecode("\"\"x\"", true));
        // A lone quote counts as both ends, so the result is empty.
        Assert.Equal("", StringUtil.JavaScriptStringDecode("\"", true));
    }

    [Fact]
    public void EncodedTextDecodesBackToTheOriginal()
    {
        // Carriage return, apostrophe, backslash, percent and U+0085 all have to survive the
        // encode and decode round trip.
        var html = "<p class=\"x\">Tom's\r\nlist \\ 100%</p>\u0085";
        Assert.Equal(html, StringUtil.JavaScriptStringDecode(StringUtil.JavaScriptStringEncode(html)));
    }

    [Fact]
    public void HtmlToTextKeepsTheTextOfTheMarkup()
    {
        var text = StringUtil.HtmlToText("<div>Buy <b>milk</b></div><div>and&nbsp;bread</div>");
        // Each div ends up on its own line, and &nbsp; becomes an ordinary space in "and bread".
        Assert.Equal(new[] { "Buy", "milk", "and bread" }, text.Split('\n', StringSplitOptions.RemoveEmptyEntries));
        Assert.DoesNotContain("<", text);
    }
}

public class DateTimeUtilTests
{
    /// <summary>
    /// Values round down to whole units in the largest unit that fits: 90 seconds is "1 minute", 5
    /// hours 10 seconds is "5 hours", 25 hours is "1 day", and a count of 1 takes the singular.
    /// </summary>
    [Theory]
    [InlineData(1, "1 second ago")]
    [InlineData(30, "30 seconds ago")]
    [InlineData(90, "1 minute ago")]
    [InlineData(5 * 3600 + 10, "5 hours ago")]
    [InlineData(25 * 3600, "1 day ago")]
    [InlineData(10 * 86400, "10 days ago")]
    public void HowLongAgoPicksTheFirstBucketThatFits(int secondsAgo, string expected)
    {
        Assert.Equal(expected, DateTimeUtil.HowLongAgo(DateTime.UtcNow.AddSeconds(-secondsAgo)));
    }

    [Fact]
    public void HowLongAgoCountsCalendarMonthsAndYears()
    {
        var now = DateTime.UtcNow;
        Assert.Equal("2 months ago", DateTimeUtil.HowLongAgo(now.AddMonths(-2)));
        // Fourteen calendar months back reads as "1 year ago", so years are counted down to whole
        // years.
        Assert.Equal("1 year ago", DateTimeUtil.HowLongAgo(now.AddMonths(-14)));
        Assert.Equal("3 years ago", DateTimeUtil.HowLongAgo(now.AddYears(-3)));
    }

    [Fact]
    public void UnknownTimeZonesFallBackToTheGivenTime()
    {
        var time = new DateTime(2024, 3, 5, 14, 5, 30);
        // An unknown zone id returns the input unchanged in both directions instead of throwing.
        Assert.Equal(time, DateTimeUtil.ConvertToUtc(time, "Nowhere/Unknown"));
        Assert.Equal(time, DateTimeUtil.ConvertToLocal(time, "Nowhere/Unknown"));
        // The default format uses a 12-hour clock with AM/PM, so 14:05:30 prints as 02:05:30 PM.
        Assert.Equal("2024-03-05 02:05:30 PM", DateTimeUtil.DatetimeToString(time, "Nowhere/Unknown"));
        // A null time converts to null and formats as an empty string.
        Assert.Null(DateTimeUtil.ConvertToUtc(null, "UTC"));
        Assert.Equal("", DateTimeUtil.DatetimeToString(null));
    }

    [Fact]
    public void KnownTimeZonesConvert()
    {
        var local = new DateTime(2024, 1, 15, 12, 0, 0, DateTimeKind.Unspecified);
        // Berlin is UTC+1 in January, so 12:00 local is 11:00 UTC, and 12:00 UTC prints as 13:00
        // local below.
        Assert.Equal(new DateTime(2024, 1, 15, 11, 0, 0), DateTimeUtil.ConvertToUtc(local, "Europe/Berlin"));
        Assert.Equal("2024-01-15 13:00", DateTimeUtil.DatetimeToString(new DateTime(2024, 1, 15, 12, 0, 0, DateTimeKind.Utc), "Europe/Berlin", "yyyy-MM-dd HH:mm"));
    }

    [Fact]
    public void TimeStringsParseOnlyInTheExactForm()
    {
        Assert.Equal(new TimeSpan(14, 5, 30), DateTimeUtil.TryParseTimeString("14:05:30"));
        // A day prefix such as "1." is rejected; only plain hh:mm:ss parses.
        Assert.Null(DateTimeUtil.TryParseTimeString("1.02:00:00"));
        Assert.Null(DateTimeUtil.TryParseTimeString(""));
    }
}

public class SQLiteDBServiceTests : IDisposable
{
    /// <summary>
    /// A GUID in the file name keeps every test instance on its own database file.
    /// </summary>
    readonly string file = Path.Combine(Path.GetTempPath(), $"notepad-test-{Guid.NewGuid():N}.db3");
    readonly SQLiteDBService db = new SQLiteDBService();

    public SQLiteDBServiceTests() => db.InitializeDatabase(file);

    public void Dispose()
    {
        // The service's connection is closed first so the file is no longer in use when it is
        // deleted.
        db._sqlitedb.CloseAsync().Wait();
        File.Delete(file);
    }

    [Fact]
    public async Task NotesAreAddedUpdatedFoundAndDeletedByIdAndNumber()
    {
        var note = Note.New();
        note.Title = "First";
        // AddNoteAsync returns the instance it was given, and that note no longer counts as IsNew
        // once stored.
        Assert.Same(note, await db.AddNoteAsync(note));
        Assert.False(note.IsNew);

        note.Number = "N-1";
        note.Type = NoteType.PlainText;
        Assert.NotNull(await db.UpdateNoteAsync(note));
        // The string overloads of GetNoteAsync and DeleteNoteAsync work by Number, and the int
        // overloads work by Id.
        var byNumber = await db.GetNoteAsync("N-1");
        Assert.Equal(note.Id, byNumber.Id);
        Assert.Equal(NoteType.PlainText, byNumber.Type);

        var second = await db.AddNoteAsync(new Note { Title = "Second" });
        Assert.Equal(2, (await db.GetNotesAsync()).Count);

        Assert.True(await db.DeleteNoteAsync("N-1"));
        // Deleting the same Number twice returns false the second time because no row matches.
        Assert.False(await db.DeleteNoteAsync("N-1"));
        Assert.True(await db.DeleteNoteAsync(second.Id));
        Assert.Null(await db.GetNoteAsync(second.Id));
        Assert.Empty(await db.GetNotesAsync());
    }

    [Fact]
    public async Task UpdatingANoteThatIsNotStoredReturnsNull()
    {
        // An Id that was never stored is not inserted; the update returns null.
        Assert.Null(await db.UpdateNoteAsync(new Note { Id = 42, Title = "ghost" }));
    }

    [Fact]
    public async Task UsersRecycleNotesAndProfilesAreStored()
    {
        var user = await db.AddUserAsync(new User { Email = "a@b.c" });
        user.LastSyncWebTime = new DateTime(2024, 1, 1);
        await db.UpdateUserAsync(user);
        Assert.Equal(new DateTime(2024, 1, 1), (await db.GetUsersAsync()).Single().LastSyncWebTime);

        await db.AddRecycleNoteAsync(new RecycleNote(new Note { Number = "N-9", Title = "gone" }));
        Assert.Equal("N-9", (await db.GetRecycleNotesAsync()).Single().Number);

        var profile = await db.AddLocalProfileAsync(new LocalProfile { Uuid = Guid.NewGuid() });
        profile.AppLaunchCount = 3;
        await db.UpdateLocalProfileAsync(profile);
        Assert.Equal(3, (await db.GetLocalProfilesAsync()).Single().AppLaunchCount);

        // The delete methods return the number of rows removed, here one each.
        Assert.Equal(1, await db.DeleteAllUsersAsync());
        Assert.Equal(1, await db.DeleteAllRecycleNotesAsync());
        Assert.Equal(1, await db.DeleteLocalProfileAsync(profile));
    }
}
