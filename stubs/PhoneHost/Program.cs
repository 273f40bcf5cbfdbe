// Stand-in for the phone: the console program. Starts the notepad app on the phone and reads one
// command a line from stdin (see Phone.Help), printing "> command", what the app printed and the
// screen after each; stops at the end of input or on "quit". App data: the folder given as first
// argument, else $XDG_DATA_HOME, else ~/.local/share/notepad-phone.
using PhoneHost;

var dataDir = args.Length > 0 ? args[0]
    : Environment.GetEnvironmentVariable("XDG_DATA_HOME") is { Length: > 0 } xdg ? xdg
    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "notepad-phone");
Phone.RunConsole(() => new NotepadApp.App(), dataDir);
