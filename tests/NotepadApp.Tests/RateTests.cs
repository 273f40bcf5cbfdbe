/*
 * Checks when the rate-the-app popup appears and what each of its buttons records in the local
 * profile. The base constructor is told not to close the popup, so every test begins with it on
 * screen from the first launch. LastPromptHoursAgo moves the stored last-prompt time back to
 * simulate elapsed hours, and StartPhone(samePhone: true) relaunches on the same data so the
 * profile carries over. The tests show the popup returns after nine hours but not after seven, and
 * never once the app is rated.
 */
using NotepadApp.Common.Interfaces;
using NotepadApp.Services.Interfaces;

namespace NotepadApp.Tests;

public class RateTests : PhoneTest
{
    public RateTests(ServerFixture server) : base(server, closeRatePopup: false) { }

    static LocalProfile Profile() => Get<IUserService>().GetLocalProfile().Result;

    static void LastPromptHoursAgo(int hours)
    {
        var profile = Profile();
        // Writes straight to the database, so the next launch or back press sees the older time.
        profile.RateAppLastPrompt = DateTime.UtcNow.AddHours(-hours);
        Get<ISQLiteDBService>().UpdateLocalProfileAsync(profile).Wait();
    }

    [Fact]
    public void ThePopupShowsOnStartAndNotAgainWithinEightHoursOrOnceRated()
    {
        Assert.Contains("Enjoying NotePad?", Do("screen"));
        Assert.DoesNotContain("Enjoying NotePad?", Do("tap Later"));

        StartPhone(samePhone: true);
        // Relaunching right after a prompt does not show the popup again.
        Assert.DoesNotContain("Enjoying NotePad?", Do("screen"));

        LastPromptHoursAgo(9);
        StartPhone(samePhone: true);
        Assert.Contains("Enjoying NotePad?", Do("screen"));
        // Rate App marks the profile rated, so even nine hours later the popup stays away.
        Do("tap Rate App");

        LastPromptHoursAgo(9);
        StartPhone(samePhone: true);
        Assert.DoesNotContain("Enjoying NotePad?", Do("screen"));
    }

    [Fact]
    public void LaterAndNotNowCloseThePopupAndLogThePrompt()
    {
        Do("tap Not Now");
        Assert.Equal(1, Profile().RateAppPromptCount);

        // Not Now and Later each log one prompt, bringing the count to two; the menu can open the
        // popup at any time.
        var screen = Do("menu", "select Rate App", "tap Later");
        Assert.DoesNotContain("Enjoying NotePad?", screen);
        Assert.Equal(2, Profile().RateAppPromptCount);
        Assert.False(Profile().RateAppRated);
    }

    [Fact]
    public void SendSuggestionsClosesThePopupAndComposesTheEmail()
    {
        Assert.DoesNotContain("Enjoying NotePad?", Do("tap Send Suggestions"));
        Assert.Contains("[phone] e-mail: to=feedback@mail.example; cc=; subject=Suggestions for NotePad App", phone.Output);
    }

    [Fact]
    public void RateAppRecordsTheRatingAndOpensTheWebStorePageWhenTheStoreAppIsMissing()
    {
        Assert.DoesNotContain("Enjoying NotePad?", Do("tap Rate App"));
        Assert.True(Profile().RateAppRated);
        Assert.Contains("Unable to launch app store: No Activity found", phone.Output);
        Assert.Contains("[phone] activity: Intent { act=android.intent.action.VIEW dat=https://play.google.com/store/apps/details?id=com.zalrenia.android", phone.Output);
    }

    [Fact]
    public void BackOnTheNotesPageAsksForARatingOnlyWithTenNotes()
    {
        Do("tap Later");
        for (var i = 0; i < 9; i++)
            Get<INoteService>().AddNoteAsync(new Note { Title = "note " + i }).Wait();
        Do("menu", "select About", "back");
        LastPromptHoursAgo(9);
        Assert.DoesNotContain("Enjoying NotePad?", Do("back"));

        // The last prompt is set to now so that no popup appears while the tenth note is being
        // added.
        LastPromptHoursAgo(0);
        AddNote("note 9", "<p>x</p>");
        LastPromptHoursAgo(9);
        Assert.Contains("Enjoying NotePad?", Do("back"));
    }

    [Fact]
    public void TheSettingsResultShowsAsAToast()
    {
        Do("tap Later", "menu", "select Settings", "pick Default access Public");
        Assert.Contains("[phone] toast (short): Success", phone.Output);
    }

    [Fact]
    public async Task PromptRulesFollowTheRatingAndTheLastPrompt()
    {
        Do("tap Later");
        var users = Get<IUserService>();
        // A reset profile has never been prompted, so the first check returns true.
        await users.ResetLocalProfile();
        Assert.True(await users.PromptRateApp());

        await users.LogRateAppAction(RateAppAction.Prompt);
        Assert.False(await users.PromptRateApp());

        LastPromptHoursAgo(7);
        Assert.False(await users.PromptRateApp());
        LastPromptHoursAgo(9);
        Assert.True(await users.PromptRateApp());

        await users.LogRateAppAction(RateAppAction.Rated);
        Assert.False(await users.PromptRateApp());
        // Only the Prompt action added to the count; logging Rated did not.
        Assert.Equal(1, Profile().RateAppPromptCount);
    }
}
