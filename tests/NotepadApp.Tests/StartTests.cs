/*
 * Drives the app through the shared phone harness with text commands via Do, then checks the
 * rendered screen text, the harness's phone.Output log and the services returned by Get. The tests
 * cover the first screen for a local user, every main-menu row, the About page's web and mail
 * actions, and a hidden reset button that quick logo taps reveal.
 */
using NotepadApp.Services.Interfaces;

namespace NotepadApp.Tests;

public class StartTests : PhoneTest
{
    public StartTests(ServerFixture server) : base(server) { }

    [Fact]
    public void StartShowsTheNotesScreenAndTheLocalUsersMenu()
    {
        var screen = Do("screen");
        Assert.Contains("== Notes ==", screen);
        Assert.Contains("Search | [2] Help | [3] Add", screen);
        Assert.Contains("No notes", screen);
        // Each test starts on a fresh launch, so the launch counter reads exactly 1.
        Assert.Equal(1, Get<IUserService>().GetLocalProfile().Result.AppLaunchCount);

        screen = Do("menu");
        Assert.Contains("[1] My Notes", screen);
        // The rows must appear in this order, separated by a newline and a two-space indent.
        Assert.Contains("[2] Login\n  [3] Settings\n  [4] About\n  [5] Rate App", screen);
        // A local user has not logged in, so the menu offers Login and no Logout.
        Assert.DoesNotContain("Logout", screen);
    }

    [Fact]
    public void EachMenuRowReachesItsHandler()
    {
        Assert.Contains("== Login ==", Do("menu", "select Login"));
        Assert.Contains("== Settings ==", Do("back", "menu", "select Settings"));
        Assert.Contains("Learn more", Do("back", "menu", "select About"));
        Assert.Contains("Enjoying NotePad?", Do("back", "menu", "select Rate App"));
        // The note is stored through the service while the Rate App dialog is still open. Tapping
        // Later closes that dialog, and the My Notes list must then show the note.
        Get<INoteService>().AddNoteAsync(new Note { Title = "Stored meanwhile" }).Wait();
        Assert.Contains("Stored meanwhile", Do("tap Later", "menu", "select My Notes"));
    }

    [Fact]
    public void AboutOpensTheWebPageComposesSupportMailAndHidesTheResetButton()
    {
        var screen = Do("menu", "select About", "tap Learn more", "tap Support");
        Assert.Contains("[phone] open: https://notes.example/", phone.Output);
        Assert.Contains("[phone] e-mail: to=support@mail.example; cc=; subject=NotePad Support", phone.Output);
        Assert.DoesNotContain("Save User", screen);

        // The Uuid is captured before the reset so the test can check that Save User replaced it.
        var profile = Get<IUserService>().GetLocalProfile().Result;
        // Six quick taps reveal the button. The next test shows that a one-second pause before the
        // sixth tap does not.
        Assert.Contains("Save User", Do("tap logo.png x6"));

        Do("tap Save User");
        Assert.NotEqual(profile.Uuid, Get<IUserService>().GetLocalProfile().Result.Uuid);
    }

    [Fact]
    public void SlowTapsOnTheLogoDoNotShowTheResetButton()
    {
        Do("menu", "select About", "tap logo.png x5");
        Thread.Sleep(1000);
        Assert.DoesNotContain("Save User", Do("tap logo.png"));
    }

    [Fact]
    public void HelpOpensFromTheNotesToolbar()
    {
        Assert.Contains("== Help ==", Do("tap Help"));
    }
}
