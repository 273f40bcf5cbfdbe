// Stand-in for the phone: Android with the Xamarin.Forms renderers. Runs a Xamarin.Forms app on its
// own UI thread, raises Appearing/Disappearing as pages come and go, keeps open alerts and action
// sheets, and carries out the user's commands (see Help). Tests drive it through Phone; the console
// program (Program.cs) reads the commands from stdin.
using System.Collections;
using System.Reflection;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public sealed partial class Phone : IDisposable
    {
        public const double ScreenWidth = 360, ScreenHeight = 640;

        public const string Help = @"commands (name an element by its [n] as #n, or by its text: exact, else a part of it):
  tap <text|#n>                  tap a button, image button, toolbar item, tappable view, link, switch or list row
  tap <row text> > <text|#n>     tap a button or tappable view inside the list row showing <row text>
  tap <text|#n> x<count>         tap it <count> times quickly
  type <placeholder|#n> <text>   fill an entry, editor or search bar (a search bar then searches)
  toggle <label|#n>              flip a switch (named by the label before it)
  pick <title|#n> <item>         choose a picker item
  select <row text|#n>           tap a list row: it becomes the ListView's SelectedItem
  back                           the back button
  menu                           open the flyout menu
  answer <button>                answer the open alert or action sheet
  editor <html>                  type into the rich text editor: its content becomes <html>
  screen                         show the screen
  quit                           (console program) stop";

        static Phone running;
        readonly UiThread ui = new UiThread();
        readonly CaptureWriter capture = new CaptureWriter();
        readonly TextWriter originalOut = Console.Out;
        readonly List<object> dialogs = new List<object>();   // open AlertArguments and ActionSheetArguments
        List<Page> shown = new List<Page>();
        readonly HashSet<Page> seen = new HashSet<Page>();   // every page that has been on screen
        readonly List<Page> returning = new List<Page>();    // back on screen, Appearing still to come
        long returnedAt;
        bool disposed;

        Phone() { }

        /// <summary>Starts the app on a fresh phone; the app's data goes under dataDir (XDG_DATA_HOME).</summary>
        public static Phone Start(Func<Application> createApp, string dataDir)
        {
            if (running != null) throw new InvalidOperationException("a phone is already running: dispose it first");
            var phone = running = new Phone();
            Console.SetOut(phone.capture);
            try
            {
                phone.ui.Invoke(() => phone.Boot(createApp, dataDir));
                phone.ui.WaitQuiet();
                // The app's start callbacks have run; now the first page comes on screen.
                phone.ui.Invoke(() => phone.ui.Idle = phone.OnIdle);
                phone.ui.Enqueue(() => { });
                phone.ui.WaitQuiet();
                return phone;
            }
            catch
            {
                phone.Dispose();
                throw;
            }
        }

        /// <summary>Runs one command, lets the app settle and returns the screen.</summary>
        public string Do(string command)
        {
            ui.Invoke(() =>
            {
                try { Execute((command ?? "").Trim()); }
                catch (CommandException e) { Console.WriteLine("error: " + e.Message); }
                catch (Exception e) { Report(e); }
                return 0;
            });
            ui.WaitQuiet();
            return Screen;
        }

        public string Screen => ui.Invoke(() => Render().Text);
        public Page CurrentPage => ui.Invoke(() => (Page)Popups.LastOrDefault() ?? TopPage());
        /// <summary>Everything printed to Console since the phone started.</summary>
        public string Output => capture.ToString();
        /// <summary>What was printed to Console since the last call.</summary>
        public string TakeOutput() => capture.Take();

        /// <summary>The console program: one command a line from stdin; prints "> command", the output and the screen.</summary>
        public static void RunConsole(Func<Application> createApp, string dataDir)
        {
            var stdout = Console.Out;
            using var phone = Start(createApp, dataDir);
            stdout.Write(phone.TakeOutput());
            stdout.WriteLine(phone.Screen);
            for (var line = Console.In.ReadLine()?.Trim(); line != null && line != "quit"; line = Console.In.ReadLine()?.Trim())
            {
                if (line.Length == 0) continue;
                stdout.WriteLine("> " + line);
                var screen = phone.Do(line);
                stdout.Write(phone.TakeOutput());
                stdout.WriteLine(screen);
            }
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            PopupNavigation.Instance.Pushed -= OnPopupPushed;
            PopupNavigation.Instance.Popped -= OnPopupPopped;
            ui.Dispose();
            Console.SetOut(originalOut);
            running = null;
        }

        internal static void Report(Exception e)
        {
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("[phone] exception: " + e);
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        static async void Observe(Task task)
        {
            try { await task; }
            catch (Exception e) { Report(e); }
        }

        Application Boot(Func<Application> createApp, string dataDir)
        {
            dataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(dataDir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataDir);
            Device.PlatformServices = new PhonePlatform(ui);
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(null);

            // Static state an earlier phone in this process left behind, which a fresh process would not have.
            const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
            typeof(MessagingCenter).GetMethod("ClearSubscribers", statics).Invoke(null, null);
            ((IDictionary)typeof(DependencyService).GetField("DependencyImplementations", statics).GetValue(null)).Clear();
            ((IList)typeof(DependencyService).GetField("DependencyTypes", statics).GetValue(null)).Clear();
            typeof(DependencyService).GetField("s_initialized", statics).SetValue(null, false);
            while (Popups.Count > 0) PopupNavigation.Instance.PopAsync(false);
            Application.ClearCurrent();

            DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => dialogs.Add(args));
            PopupNavigation.Instance.Pushed += OnPopupPushed;
            PopupNavigation.Instance.Popped += OnPopupPopped;
            ui.WaitsForUser = () => dialogs.Count > 0;

            var app = createApp();
            Application.Current = app;
            app.NavigationProxy.Inner = new ModalNavigation();
            foreach (var root in Roots()) Prepare(root);
            app.SendStart();
            return app;
        }

        static IReadOnlyList<PopupPage> Popups => PopupNavigation.Instance.PopupStack;

        static Page Unwrap(Page page) => page switch
        {
            NavigationPage n => Unwrap(n.CurrentPage),
            FlyoutPage f => Unwrap(f.IsPresented ? f.Flyout : f.Detail),
            MultiPage<Page> m => Unwrap(m.CurrentPage),
            _ => page,
        };

        // The top modal, else the main page.
        static Page Base()
        {
            var main = Application.Current?.MainPage;
            var modals = main?.Navigation.ModalStack;
            return modals?.Count > 0 ? modals[modals.Count - 1] : main;
        }

        // The page filling the screen, under any popup.
        static Page TopPage() => Unwrap(Base());

        static IEnumerable<Page> Roots()
        {
            var main = Application.Current?.MainPage;
            return main == null ? Popups : new[] { main }.Concat(main.Navigation.ModalStack).Concat(Popups);
        }

        // The pages a renderer has on screen: the base page and those it shows (both sides of a flyout).
        static void Shown(Page page, List<Page> into)
        {
            if (page == null) return;
            into.Add(page);
            if (page is NavigationPage n) Shown(n.CurrentPage, into);
            if (page is MultiPage<Page> m) Shown(m.CurrentPage, into);
            if (page is FlyoutPage f)
            {
                Shown(f.Flyout, into);
                Shown(f.Detail, into);
            }
        }

        // After each burst of work, as renderers would: enable new elements, raise Disappearing on the
        // pages that went and Appearing on those that came. A page that comes back (a modal above it
        // closed, or its navigation page popped) gets Appearing only after the close transition, which
        // ends once the work the closing tap started has settled, as the quiet wait sees it, or after
        // the quiet wait's upper bound.
        void OnIdle()
        {
            var now = new List<Page>();
            Shown(Base(), now);
            foreach (var root in Roots()) Prepare(root);
            var before = shown;
            shown = now;
            foreach (var page in Enumerable.Reverse(before).Where(p => !now.Contains(p)))
                if (!returning.Remove(page)) Guard(page.SendDisappearing);
            foreach (var page in now.Where(p => !before.Contains(p)))
            {
                if (seen.Add(page)) Guard(page.SendAppearing);
                else
                {
                    if (returning.Count == 0)
                    {
                        returnedAt = Environment.TickCount64;
                        ui.StartTimer(TimeSpan.FromMilliseconds(UiThread.MaxWaitMs), () => false);   // an idle turn at the bound
                    }
                    returning.Add(page);
                }
            }
            if (returning.Count > 0 && (ui.Settled || Environment.TickCount64 - returnedAt >= UiThread.MaxWaitMs))
            {
                var back = returning.ToList();
                returning.Clear();
                foreach (var page in back) Guard(page.SendAppearing);
            }
        }

        void OnPopupPushed(object sender, PopupNavigationEventArgs e) => ui.Enqueue(() =>
        {
            Prepare(e.Page);
            e.Page.Layout(new Rectangle(0, 0, ScreenWidth, ScreenHeight));
            e.Page.SendAppearing();
        });

        void OnPopupPopped(object sender, PopupNavigationEventArgs e) => ui.Enqueue(e.Page.SendDisappearing);

        // Platform-enable every element shown (Page.DisplayAlert waits for it) and load the web views.
        void Prepare(Element element)
        {
            if (element is VisualElement v && !v.IsPlatformEnabled) v.IsPlatformEnabled = true;
            if (element is WebView web) Hook(web);
            foreach (var child in ((IElementController)element).LogicalChildren) Prepare(child);
        }

        sealed class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        static bool Has(string text, string part) => text != null && text.Contains(part.Trim(), StringComparison.OrdinalIgnoreCase);

        void Execute(string command)
        {
            var words = command.Split(' ', 2);
            var verb = words[0].ToLowerInvariant();
            var rest = words.Length > 1 ? words[1].Trim() : "";
            if (dialogs.Count > 0 && verb != "answer" && verb != "screen" && verb != "help" && verb != "")
                throw new CommandException("an alert is open: answer it first");
            switch (verb)
            {
                case "": case "screen": break;
                case "help": Console.WriteLine(Help); break;
                case "tap" when System.Text.RegularExpressions.Regex.IsMatch(rest, @" x\d+$"):   // quick taps, as fast as a finger
                    var times = rest.LastIndexOf(" x", StringComparison.Ordinal);
                    for (var i = int.Parse(rest.Substring(times + 2)); i > 0; i--) Execute("tap " + rest.Substring(0, times));
                    break;
                case "tap": Tap(Find(rest, t => true, "element")); break;
                case "toggle": Toggle((Switch)Find(rest, t => t.Element is Switch, "switch").Element); break;
                case "select": Select(Find(rest, t => t.List != null, "list row")); break;
                case "type": Type(rest); break;
                case "pick": Pick(rest); break;
                case "back": Back(); break;
                case "menu":
                    if (!(Base() is FlyoutPage flyout) || Popups.Count > 0) throw new CommandException("there is no menu here");
                    flyout.IsPresented = true;
                    break;
                case "answer": Answer(rest); break;
                case "editor": SetEditor(rest); break;
                default: throw new CommandException($"unknown command '{verb}' (try help)");
            }
        }

        // By #n, else exact text, else a part of it; "<row> > <text>" looks inside one list row.
        Target Find(string spec, Func<Target, bool> fits, string what)
        {
            var targets = Render().Targets.Where(fits).ToList();
            var split = spec.IndexOf(" > ", StringComparison.Ordinal);
            if (split >= 0)
            {
                var rows = targets.Select(t => t.Row).Where(r => r != null).Distinct().ToList();
                var row = Match(rows, spec[..split]) ?? throw new CommandException($"no list row '{spec[..split]}' with a {what} in it");
                targets = targets.Where(t => t.Row == row).ToList();
                spec = spec[(split + 3)..];
            }
            return Match(targets, spec) ?? throw new CommandException($"no {what} '{spec}' on this screen");
        }

        static Target Match(List<Target> targets, string spec) =>
            spec.StartsWith("#") && int.TryParse(spec[1..], out var n) ? targets.FirstOrDefault(t => t.Number == n)
            : spec.Length == 0 ? null
            : targets.FirstOrDefault(t => Same(t.Text, spec)) ?? targets.FirstOrDefault(t => Has(t.Text, spec));

        // "<name> <text>": #n, or the longest start of spec that is exactly an element's name; then the rest.
        (Target, string) FindWithArgument(string spec, Func<Target, bool> fits, string what)
        {
            var targets = Render().Targets.Where(fits).ToList();
            var first = spec.Split(' ', 2);
            if (first[0].StartsWith("#"))
                return (Match(targets, first[0]) ?? throw new CommandException($"{first[0]} is no {what}"), first.Length > 1 ? first[1] : "");
            for (var end = spec.Length; end > 0; end = spec.LastIndexOf(' ', end - 1))
            {
                var target = targets.FirstOrDefault(t => Same(t.Text, spec[..end]));
                if (target != null) return (target, end < spec.Length ? spec[(end + 1)..] : "");
            }
            throw new CommandException($"no {what} named at the start of '{spec}'");
        }

        void Tap(Target target)
        {
            if (target.Element is VisualElement v && !v.IsEnabled || target.Element is MenuItem m && !m.IsEnabled)
                throw new CommandException($"'{target.Text}' is disabled");
            if (target.List != null) Select(target);
            else if (target.Href != null) FollowLink((WebView)target.Element, target.Href);
            else if (target.Element is IButtonController button) button.SendClicked();   // Button, ImageButton
            else if (target.Element is ToolbarItem item) ((IMenuItemController)item).Activate();
            else if (target.Element is Switch sw) Toggle(sw);
            else if (target.Element is View view && Tappable(view))
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
            else throw new CommandException($"'{target.Text}' is not tappable (try type or pick)");
        }

        // Values are set as a renderer sets them: SetValueFromRenderer keeps the app's one-way bindings.
        static void Toggle(Switch sw) => ((IElementController)sw).SetValueFromRenderer(Switch.IsToggledProperty, !sw.IsToggled);

        static void Select(Target row) => ((IListViewController)row.List).NotifyRowTapped(row.Index, (Cell)row.Element);

        void Type(string spec)
        {
            var (target, text) = FindWithArgument(spec, t => t.Element is InputView, "entry, editor or search bar");
            var property = target.Element switch { Entry _ => Entry.TextProperty, Editor _ => Editor.TextProperty, SearchBar _ => SearchBar.TextProperty, _ => InputView.TextProperty };
            ((IElementController)target.Element).SetValueFromRenderer(property, text);
            if (target.Element is SearchBar search) ((ISearchBarController)search).OnSearchButtonPressed();
        }

        void Pick(string spec)
        {
            var (target, item) = FindWithArgument(spec, t => t.Element is Picker, "picker");
            var picker = (Picker)target.Element;
            var index = picker.Items.ToList().FindIndex(i => Same(i, item));
            if (index < 0) index = picker.Items.ToList().FindIndex(i => Has(i, item));
            if (index < 0 || item.Length == 0) throw new CommandException($"'{target.Text}' has no item '{item}' (it has {string.Join(", ", picker.Items)})");
            ((IElementController)picker).SetValueFromRenderer(Picker.SelectedIndexProperty, index);
        }

        void Back()
        {
            if (Popups.LastOrDefault() is PopupPage popup)
            {
                // Rg.Plugins.Popup closes the popup unless the app's popup overrides OnBackButtonPressed to return true.
                var own = popup.GetType().GetMethod("OnBackButtonPressed", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType.IsSubclassOf(typeof(PopupPage));
                if (!(own && popup.SendBackButtonPressed())) Observe(PopupNavigation.Instance.PopAsync());
            }
            else if (Application.Current?.MainPage?.Navigation.ModalStack.Count > 0)
            {
                // Page's own back handling pops a modal; an override returning false leaves it to the phone.
                if (!Base().SendBackButtonPressed()) Observe(Application.Current.MainPage.Navigation.PopModalAsync());
            }
            else if (Base() is FlyoutPage flyout && flyout.IsPresented)
                flyout.IsPresented = false;
            else if (Base()?.SendBackButtonPressed() == false)   // a NavigationPage pops its page here
                Console.WriteLine("[phone] back on the first page: the app would go to the background");
        }

        void Answer(string text)
        {
            if (dialogs.Count == 0) throw new CommandException("no alert is open");
            var buttons = Buttons(dialogs[0]).ToList();
            var choice = buttons.FirstOrDefault(b => Same(b, text)) ?? throw new CommandException($"the buttons are: {string.Join(", ", buttons)}");
            var dialog = dialogs[0];
            dialogs.RemoveAt(0);
            if (dialog is AlertArguments alert) alert.SetResult(choice == alert.Accept);
            else ((ActionSheetArguments)dialog).SetResult(choice);
        }

        static IEnumerable<string> Buttons(object dialog) => (dialog switch
        {
            AlertArguments a => new[] { a.Accept, a.Cancel },
            ActionSheetArguments s => new[] { s.Destruction }.Concat(s.Buttons ?? Enumerable.Empty<string>()).Append(s.Cancel),
            _ => Enumerable.Empty<string>(),
        }).Where(b => b != null);
    }

    // The modal pages as the renderer keeps them: a pop is finished (and the page detached) only after
    // its animation, on a later turn of the UI thread, so a push right after a pop still goes through.
    sealed class ModalNavigation : INavigation
    {
        readonly List<Page> modals = new List<Page>();

        public IReadOnlyList<Page> ModalStack => modals.ToList();
        public IReadOnlyList<Page> NavigationStack => Array.Empty<Page>();

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            modals.Add(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public async Task<Page> PopModalAsync(bool animated)
        {
            var page = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            await Task.Yield();
            return page;
        }

        public void InsertPageBefore(Page page, Page before) => throw new NotSupportedException();
        public Task<Page> PopAsync() => throw new NotSupportedException();
        public Task<Page> PopAsync(bool animated) => throw new NotSupportedException();
        public Task PopToRootAsync() => throw new NotSupportedException();
        public Task PopToRootAsync(bool animated) => throw new NotSupportedException();
        public Task PushAsync(Page page) => throw new NotSupportedException();
        public Task PushAsync(Page page, bool animated) => throw new NotSupportedException();
        public void RemovePage(Page page) => throw new NotSupportedException();
    }
}
