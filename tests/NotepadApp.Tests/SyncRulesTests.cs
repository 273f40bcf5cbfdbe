/*
 * Replaces the notes web service with an in-memory recorder that keeps what it is sent and returns
 * canned replies. Notes and the user are seeded straight into the SQLite service, and the tests
 * then run the note and user services against them. The tests check which notes a sync sends and
 * how the reply is merged by DateUpdated. They also check that a local user never reaches the web
 * service, and that time zones are sent as Windows IDs but stored as IANA IDs.
 */
using NotepadApp.Common.Interfaces;
using NotepadApp.Services.Interfaces;
using Xamarin.Forms;

namespace NotepadApp.Tests;

/// <summary>The app's services with a notes web service that records what it is sent.</summary>
public class SyncRulesTests : PhoneTest
{
    /// <summary>
    /// Field initializers run before the constructor body, so the registered singleton is this
    /// instance's recorder, and each test gets a new, empty one.
    /// </summary>
    public SyncRulesTests(ServerFixture server) : base(server) => DependencyService.RegisterSingleton<INotepadApiService>(web);

    readonly RecordingWebService web = new();

    class RecordingWebService : INotepadApiService
    {
        /// <summary>
        /// Sent stays null until a sync call is made, which is how the local-user test proves that
        /// no call happened.
        /// </summary>
        public SynchronizationDto Sent, Reply = new();
        public User SentUser, ReplyUser;

        public Task<User> LoginAsync(User user) => Task.FromResult(ReplyUser);
        public Task<User> RegisterAsync(User user) { SentUser = user; return Task.FromResult(ReplyUser); }
        /// <summary>
        /// The user is echoed back unchanged, so only what was sent can differ from what is stored.
        /// </summary>
        public Task<User> UpdateUserAsync(string token, User user) { SentUser = user; return Task.FromResult(user); }
        public Task<SynchronizationDto> SynchronizeNotesAsync(string token, SynchronizationDto dto) { Sent = dto; return Task.FromResult(Reply); }
    }

    /// <summary>
    /// A fixed reference time that every seeded note is dated against, so each note falls before or
    /// after the last sync.
    /// </summary>
    static readonly DateTime LastSync = new DateTime(2025, 6, 1, 12, 0, 0);

    /// <summary>
    /// Writes straight to the database, bypassing INoteService. A null number marks a note that has
    /// never been synced.
    /// </summary>
    static async Task<Note> Store(string number, string title, DateTime updated)
    {
        var note = await Get<ISQLiteDBService>().AddNoteAsync(new Note { Number = number, Title = title, DateUpdated = updated, Type = NoteType.PlainText });
        return note;
    }

    /// <summary>
    /// Gives the stored user a number, an API token and both last-sync times. The local-user tests
    /// show that a user without these is not synced.
    /// </summary>
    async Task SignedIn()
    {
        var user = StoredUser();
        (user.Number, user.ApiToken, user.LastSyncDeviceTime, user.LastSyncWebTime) = ("U-1", "token", LastSync, LastSync);
        await Get<ISQLiteDBService>().UpdateUserAsync(user);
    }

    [Fact]
    public async Task SyncSendsNewChangedAndDeletedNotesAndMergesWebChangesByDate()
    {
        await SignedIn();
        // Traced against LastSync: "new" has no number, so it is sent as new. "changed" (+1h) and
        // "kept" (+2d) are sent as updated. "unchanged" (-1h) is not sent. Of the recycled notes,
        // only the one with a number is sent as deleted.
        var fresh = await Store(null, "new", LastSync.AddDays(1));
        await Store("N-changed", "changed", LastSync.AddHours(1));
        await Store("N-same", "unchanged", LastSync.AddHours(-1));
        await Store("N-newer-here", "kept", LastSync.AddDays(2));
        await Get<ISQLiteDBService>().AddRecycleNoteAsync(new RecycleNote(new Note { Number = "N-gone" }));
        await Get<ISQLiteDBService>().AddRecycleNoteAsync(new RecycleNote(new Note { Title = "never synced" }));
        await Store("N-deleted-on-web", "deleted", LastSync.AddHours(-2));
        // The reply maps the local Id to N-new. The web copy of N-same (+3d) is newer than the
        // local one (-1h) and replaces it. The web copy of N-newer-here (+1d) is older than the
        // local one (+2d) and loses. N-web is inserted, and N-deleted-on-web is removed.
        web.Reply = new SynchronizationDto
        {
            DeviceNewNotesReturn = new Dictionary<int, string> { [fresh.Id] = "N-new" },
            WebUpdatedNotes = new List<Note>
            {
                new() { Number = "N-same", Title = "from the web", DateUpdated = LastSync.AddDays(3) },
                new() { Number = "N-newer-here", Title = "older web copy", DateUpdated = LastSync.AddDays(1) },
                new() { Number = "N-web", Title = "made on the web", DateUpdated = LastSync.AddDays(1) }
            },
            WebDeletedNotes = new List<string> { "N-deleted-on-web" }
        };

        await Get<INoteService>().SynchronizeNotesAsync();

        Assert.Equal(new[] { "new" }, web.Sent.DeviceNewNotes.Select(n => n.Title));
        Assert.Equal(new[] { "changed", "kept" }, web.Sent.DeviceUpdatedNotes.Select(n => n.Title).OrderBy(t => t));
        Assert.Equal(new[] { "N-gone" }, web.Sent.DeviceDeletedNotes);
        // The sync sends the user's stored sync times unchanged.
        Assert.Equal((LastSync, LastSync), (web.Sent.LastSyncDeviceTime, web.Sent.LastSyncWebTime));

        var notes = StoredNotes().ToDictionary(n => n.Number, n => n.Title);
        Assert.Equal(new Dictionary<string, string>
        {
            ["N-new"] = "new", ["N-changed"] = "changed", ["N-same"] = "from the web",
            ["N-newer-here"] = "kept", ["N-web"] = "made on the web"
        }, notes);
        // After the sync, the device time that was sent becomes the user's new last-sync device
        // time.
        Assert.Equal(web.Sent.DeviceTime, StoredUser().LastSyncDeviceTime);
    }

    [Fact]
    public async Task ALocalUserIsNotSynchronized()
    {
        // No SignedIn here, so the user has no token or number.
        await Store(null, "local only", DateTime.UtcNow);
        await Get<INoteService>().SynchronizeNotesAsync();
        Assert.Null(web.Sent);
    }

    [Fact]
    public async Task TimeZonesGoToTheServerAsWindowsIdsAndAreKeptAsIanaIds()
    {
        web.ReplyUser = new User { Email = "tz@example.com", Number = "U-9", ApiToken = "t", TimeZone = "W. Europe Standard Time", DefaultNoteAccess = NoteAccess.Public };
        // The IANA zone given at registration is sent as its Windows ID. The Windows ID in the
        // reply is stored back as IANA, along with the access level and token from the reply.
        await Get<IUserService>().RegisterAsync(new User { Email = "tz@example.com", Password = "pw", TimeZone = "Asia/Tokyo" });
        Assert.Equal("Tokyo Standard Time", web.SentUser.TimeZone);
        Assert.Equal(("Europe/Berlin", NoteAccess.Public, "t"), (StoredUser().TimeZone, StoredUser().DefaultNoteAccess, StoredUser().ApiToken));

        var user = StoredUser();
        user.TimeZone = "America/New_York";
        // An update also converts the zone for the server while keeping the IANA ID on the phone.
        await Get<IUserService>().UpdateUserAsync(user);
        Assert.Equal("Eastern Standard Time", web.SentUser.TimeZone);
        Assert.Equal("America/New_York", StoredUser().TimeZone);
    }

    [Fact]
    public async Task ALocalUsersSettingsStayOnThePhone()
    {
        var user = StoredUser();
        user.DefaultNoteType = NoteType.PlainText;
        // For a local user, the setting is saved on the phone and SentUser stays null.
        await Get<IUserService>().UpdateUserAsync(user);
        Assert.Null(web.SentUser);
        Assert.Equal(NoteType.PlainText, StoredUser().DefaultNoteType);
    }
}
