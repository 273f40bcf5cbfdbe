// A stand-in for the notes web service behind the app's NotepadWebApi.
// Starts the in-memory server on the --urls address (default http://127.0.0.1:5080) and runs until shutdown.
namespace NotepadServer;

public static class Program
{
    public static void Main(string[] args)
    {
        var url = "http://127.0.0.1:5080";
        for (var i = 0; i < args.Length; i++)
        {
            if (args[i] == "--urls" && i + 1 < args.Length) url = args[++i];
            else if (args[i].StartsWith("--urls=")) url = args[i].Substring("--urls=".Length);
        }

        var app = Server.Start(url);
        Console.WriteLine($"NotepadServer listening on {string.Join(", ", app.Urls)}");
        app.WaitForShutdown();
    }
}
