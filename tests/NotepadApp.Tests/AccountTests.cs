using NotepadApp.Common.Interfaces;
using NotepadApp.Services;
using NotepadApp.Services.Interfaces;
using static NotepadApp.Services.NotepadWebApi;

namespace NotepadApp.Tests;

/// <summary>
/// The base constructor has already closed the first-launch rate popup, so each test begins on the
/// notes list.
/// </summary>
public class AccountTests : PhoneTest
{
    public AccountTests(ServerFixture server) : base(server) { }

    /// <summary>
    /// The "N" format gives 32 hex digits with no dashes, so repeated runs against the same server
    /// never reach the already-registered error.
    /// </summary>
    static string NewEmail() => $"user{Guid.NewGuid():N}@example.com";

    [Fact]
    public void ANewAccountIsRegisteredAndTheMenuOffersSyncAndLogout()
    {
        var email = NewEmail();
        // SignUp uses the default password "secret1", which later logins on other phones type
        // again.
        SignUp(email);

        var user = StoredUser();
        Assert.Equal(email, user.Email);
        Assert.False(user.IsLocalUser);
        Assert.NotEmpty(user.ApiToken);
        // A signed-in user's menu offers Sync and Logout; compare the "[2] Login" entry a local
        // user sees after logging out.
        Assert.Contains("[2] Sync\n  [3] Settings\n  [4] About\n  [5] Logout\n  [6] Rate App", Do("menu"));
    }

    [Fact]
    public void EmptyOrWrongInputShowsTheErrorAndStaysOnTheLoginPage()
    {
        var email = NewEmail();
        SignUp(email, "right1");
        // A fresh phone shows the rate popup again, and only the base constructor closes it
        // automatically, hence the explicit "tap Later".
        StartPhone();
        Do("tap Later", "menu", "select Login");

        Assert.Contains("Email and password are required.", Do("tap Login"));
        // With only the email filled in, the message is still the required one, so both fields are
        // checked before anything is sent.
        Assert.Contains("Email and password are required.", Do($"type Email {email}", "tap Login"));
        var screen = Do("type Password wrong", "tap Login");
        Assert.Contains("== Login ==", screen);
        Assert.Contains("Invalid email or password.", screen);
        // The right password with Register reports the duplicate email, and the typed entries stay
        // on the page for the next tap.
        Assert.Contains("This email is already registered.", Do("type Password right1", "tap Register"));

        // Login reuses the email and password still in the entries from the previous step.
        Assert.Contains("== Notes ==", Do("tap Login"));
        Assert.Equal(email, StoredUser().Email);
    }

    [Fact]
    public void NotesReachTheServerAndAnotherPhoneAndItsEditsAndDeletionsComeBack()
    {
        var email = NewEmail();
        // This note is made while the phone still has a local user, so the test covers notes that
        // predate signing in.
        AddNote("Before", "<p>made before signing in</p>");
        SignUp(email);
        AddNote("After", "<p>made after</p>");
        Do("menu", "select Sync");
        // After the sync, every stored note carries a non-empty Number.
        Assert.All(StoredNotes(), n => Assert.False(string.IsNullOrEmpty(n.Number)));

        StartPhone();
        var screen = Do("tap Later", "menu", "select Login", $"type Email {email}", "type Password secret1", "tap Login");
        Assert.Contains("Before", screen);
        Assert.Contains("After", screen);
        // "After > menu.png" addresses the menu image inside the After row; its Delete is
        // confirmed with Yes.
        Do("select Before", "tap Edit", "editor <p>edited on the second phone</p>", "tap Save", "back",
            "tap After > menu.png", "tap Delete", "answer Yes");

        // A third phone logs in and must hold only the edited note, which shows the second phone's
        // edit and deletion reached the server.
        StartPhone();
        Do("tap Later", "menu", "select Login", $"type Email {email}", "type Password secret1", "tap Login");
        Assert.Equal("<p>edited on the second phone</p>", StoredNotes().Single().Content);
        Assert.DoesNotContain("After", Do("menu", "select Sync"));
    }

    [Fact]
    public void SettingsAreSavedLocallyAndSentToTheServer()
    {
        var email = NewEmail();
        SignUp(email);
        // Each pick changes one setting; the short "Success" toast checked below reports the
        // result.
        Do("menu", "select Settings", "pick Default note type Plain Text", "pick Default access Public",
            "pick Time zone (UTC+01:00) Central European Time (Berlin)");

        Assert.Contains("[phone] toast (short): Success", phone.Output);
        var user = StoredUser();
        // The Berlin label is stored as the IANA id "Europe/Berlin".
        Assert.Equal((NoteType.PlainText, NoteAccess.Public, "Europe/Berlin"), (user.DefaultNoteType, user.DefaultNoteAccess, user.TimeZone));
        // With Plain Text as the default type, Add now opens with the plain "Note" field.
        Assert.Contains("editor \"Note\"", Do("back", "tap Add"));

        StartPhone();
        Do("tap Later", "menu", "select Login", $"type Email {email}", "type Password secret1", "tap Login");
        // A fresh phone gets the default access and time zone from the server on login; the note
        // type is not checked here.
        Assert.Equal((NoteAccess.Public, "Europe/Berlin"), (StoredUser().DefaultNoteAccess, StoredUser().TimeZone));
    }

    [Fact]
    public void ARevokedTokenLeadsToLoginAgainWhereThePasswordSignsInAgain()
    {
        var email = NewEmail();
        SignUp(email);
        var user = StoredUser();
        // Overwriting the token only in local storage makes the server reject the next call that
        // uses it.
        user.ApiToken = "revoked";
        Get<ISQLiteDBService>().UpdateUserAsync(user).Wait();

        // Changing a setting calls the server, and the rejection opens Login Again with the stored
        // email filled in as Username.
        var screen = Do("menu", "select Settings", "pick Default access Public");
        Assert.Contains("== Login Again ==", screen);
        Assert.Contains($"entry \"Username\": {email}", screen);

        // "#3" is the address this page's submit button is tapped by; a wrong password keeps the
        // page open with the error.
        Assert.Contains("Please check your email and password", Do("type Password wrong", "tap #3"));
        Assert.Contains("== Notes ==", Do("type Password secret1", "tap #3"));
        // A successful login stores a new token in place of "revoked".
        Assert.NotEqual("revoked", StoredUser().ApiToken);
    }

    [Fact]
    public void ChangeAccountOnLoginAgainLogsOutAndOpensTheLoginPage()
    {
        SignUp(NewEmail());
        AddNote("Mine", "<p>x</p>");
        var user = StoredUser();
        user.ApiToken = "revoked";
        Get<ISQLiteDBService>().UpdateUserAsync(user).Wait();

        // Sync with the bad token also leads to Login Again; Change Account confirmed with Yes
        // logs out instead of signing in.
        var screen = Do("menu", "select Sync", "tap Change Account", "answer Yes");
        Assert.Contains("== Login ==", screen);
        // After logout the default user is a local user again and the local notes are gone.
        Assert.True(StoredUser().IsLocalUser);
        Assert.Empty(StoredNotes());
        Assert.Contains("[2] Login", Do("back", "menu"));
    }

    [Fact]
    public void LogoutAfterConfirmingRemovesTheNotesAndTheUser()
    {
        SignUp(NewEmail());
        AddNote("Mine", "<p>x</p>");

        // Cancel keeps everything, so the one note is still stored.
        Do("menu", "select Logout", "answer Cancel");
        Assert.Single(StoredNotes());

        var screen = Do("menu", "select Logout", "answer Confirm");
        Assert.Contains("No notes", screen);
        Assert.Empty(StoredNotes());
        // Confirmed logout clears the recycle table as well as the notes.
        Assert.Empty(Get<ISQLiteDBService>().GetRecycleNotesAsync().Result);
        Assert.True(StoredUser().IsLocalUser);
        Assert.Contains("[2] Login", Do("menu"));
    }
}

/// <summary>
/// Joining the "phone" collection gives this class the same ServerFixture instance as the phone
/// tests.
/// </summary>
[Collection("phone")]
public class NotepadWebApiTests
{
    readonly ServerFixture server;

    public NotepadWebApiTests(ServerFixture server) => this.server = server;

    /// <summary>
    /// Sets NOTEPAD_API_URL to the server URL plus an optional path suffix, then builds the client;
    /// StartPhone sets the variable again itself, so later phones are unaffected.
    /// </summary>
    NotepadWebApi Api(string path = "")
    {
        Environment.SetEnvironmentVariable("NOTEPAD_API_URL", server.Url + path);
        return new NotepadWebApi();
    }

    [Fact]
    public async Task ServerErrorsMapToTheClientsExceptions()
    {
        var api = Api();
        var email = $"api{Guid.NewGuid():N}@example.com";
        // The registered user returned here supplies the Number and ApiToken used in the last
        // step.
        var user = await api.RegisterAsync(new User { Email = email, Password = "pw" });

        // Server validation failures surface as BadRequestException carrying the server's message
        // text unchanged.
        Assert.Equal("Email and password are required.", (await Assert.ThrowsAsync<BadRequestException>(() => api.LoginAsync(new User { Email = email }))).Message);
        Assert.Equal("Invalid email or password.", (await Assert.ThrowsAsync<BadRequestException>(() => api.LoginAsync(new User { Email = email, Password = "no" }))).Message);
        Assert.Equal("This email is already registered.", (await Assert.ThrowsAsync<BadRequestException>(() => api.RegisterAsync(new User { Email = email, Password = "pw" }))).Message);
        // An unknown token makes both the user update and the sync throw UnauthorizedException.
        await Assert.ThrowsAsync<UnauthorizedException>(() => api.UpdateUserAsync("bad", user));
        await Assert.ThrowsAsync<UnauthorizedException>(() => api.SynchronizeNotesAsync("bad", new SynchronizationDto()));
        // With the real token the update succeeds and returns the same Number.
        Assert.Equal(user.Number, (await api.UpdateUserAsync(user.ApiToken, user)).Number);
    }

    [Fact]
    public async Task OtherFailuresAreWebApiExceptions()
    {
        // Under "/missing", ThrowsAsync demands the exact type, so these failures come back as
        // plain WebApiException rather than the BadRequest or Unauthorized kinds.
        var api = Api("/missing");
        await Assert.ThrowsAsync<WebApiException>(() => api.UpdateUserAsync("t", new User()));
        await Assert.ThrowsAsync<WebApiException>(() => api.SynchronizeNotesAsync("t", new SynchronizationDto()));
    }
}
