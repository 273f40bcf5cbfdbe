using Microsoft.AspNetCore.Builder;
using NotepadApp.Common.Interfaces;
using NotepadApp.Services.Interfaces;
using PhoneHost;
using Xamarin.Forms;

namespace NotepadApp.Tests;

/// <summary>One notes server stand-in on 127.0.0.1 for all the tests that use the phone.</summary>
public sealed class ServerFixture : IDisposable
{
    readonly WebApplication server = NotepadServer.Server.Start("http://127.0.0.1:0");

    public string Url => server.Urls.First();

    public void Dispose() => server.StopAsync().Wait();
}

[CollectionDefinition("phone")]
public class PhoneCollection : ICollectionFixture<ServerFixture>
{
}

/// <summary>
/// Starts the app on a fresh phone stand-in pointed at the server; the first start shows the
/// rate-the-app popup, which the tests close unless they are about it.
/// </summary>
[Collection("phone")]
public abstract class PhoneTest : IDisposable
{
    readonly List<string> dataDirs = new();
    readonly ServerFixture server;
    protected Phone phone;

    protected PhoneTest(ServerFixture server, bool closeRatePopup = true)
    {
        this.server = server;
        StartPhone();
        if (closeRatePopup)
            Do("tap Later");
    }

    /// <summary>Starts the app on another phone with its own data, or again on this one; the earlier phone is switched off.</summary>
    protected void StartPhone(bool samePhone = false)
    {
        phone?.Dispose();
        var dir = samePhone ? dataDirs.Last() : Path.Combine(Path.GetTempPath(), "notepad-phone-" + Guid.NewGuid().ToString("N"));
        dataDirs.Add(dir);
        Environment.SetEnvironmentVariable("NOTEPAD_API_URL", server.Url);
        phone = Phone.Start(() => new App(), dir);
    }

    /// <summary>Runs the commands one after another and returns the last screen.</summary>
    protected string Do(params string[] commands)
    {
        string screen = null;
        foreach (var command in commands)
            screen = phone.Do(command);
        return screen;
    }

    protected static T Get<T>() where T : class => DependencyService.Get<T>();

    protected static List<Note> StoredNotes() => Get<ISQLiteDBService>().GetNotesAsync().Result;

    protected static User StoredUser() => Get<IUserService>().GetDefaultUserAsync().Result;

    protected string AddNote(string title, string content, bool rich = true) =>
        Do("tap Add", $"type Title {title}", rich ? $"editor {content}" : $"type Note {content}", "tap Save");

    protected string SignUp(string email, string password = "secret1") =>
        Do("menu", "select Login", $"type Email {email}", $"type Password {password}", "tap Register");

    public void Dispose()
    {
        phone.Dispose();
        foreach (var dir in dataDirs.Distinct())
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }
}
