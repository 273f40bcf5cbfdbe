// Stand-in for the phone: its single UI thread, what Xamarin.Forms asks of the platform
// (Device.PlatformServices, Device.Info, the animation ticker, the system resources) and the writer
// that captures what is printed while the phone runs.
using System.Collections.Concurrent;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    // Runs posted work one piece at a time; async continuations come back here. Idle runs each time the queue runs dry.
    sealed class UiThread : SynchronizationContext, IDisposable
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly List<Timer> timers = new List<Timer>();
        readonly Thread thread;
        int pending, operations;
        long lastWork = Environment.TickCount64;
        volatile bool idleDue;
        public Action Idle;
        public Func<bool> WaitsForUser;

        public UiThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "phone UI" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;
        public override SynchronizationContext CreateCopy() => this;
        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });
        // The app's async void handlers (events, commands) count as work until they finish.
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public void Enqueue(Action work)
        {
            Interlocked.Increment(ref pending);
            try { queue.Add(work); }
            catch (InvalidOperationException) { Interlocked.Decrement(ref pending); }   // the phone is off
        }

        public T Invoke<T>(Func<T> work)
        {
            if (IsCurrent) return work();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Enqueue(() => { try { done.SetResult(work()); } catch (Exception e) { done.SetException(e); } });
            if (Task.WaitAny(new Task[] { done.Task }, TimeSpan.FromSeconds(30)) < 0)
                throw new TimeoutException("the phone's UI thread is stuck");
            return done.Task.GetAwaiter().GetResult();
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Enqueue(() => { if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan); }));
            lock (timers) timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public const int MaxWaitMs = 15000;

        // No async handler is still running, unless one waits for the user's answer.
        public bool Settled => Volatile.Read(ref operations) <= 0 || WaitsForUser?.Invoke() == true;

        // Waits until no work has run for quietMs (continuations, timers, the app's async calls) and the
        // async handlers have settled; at most maxMs.
        public void WaitQuiet(int quietMs = 200, int maxMs = MaxWaitMs)
        {
            for (var start = Environment.TickCount64; Environment.TickCount64 - start < maxMs; Thread.Sleep(10))
                if (Volatile.Read(ref pending) == 0 && !idleDue && Environment.TickCount64 - Volatile.Read(ref lastWork) >= quietMs && Settled)
                    return;
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            while (!queue.IsCompleted)
            {
                if (queue.TryTake(out var work, idleDue ? 0 : 50))
                {
                    idleDue = true;
                    Run(work);
                    Interlocked.Decrement(ref pending);
                }
                else if (idleDue)
                {
                    Run(Idle);
                    idleDue = false;
                }
            }
        }

        void Run(Action work)
        {
            try { work?.Invoke(); }
            catch (Exception e) { Phone.Report(e); }
            finally { Volatile.Write(ref lastWork, Environment.TickCount64); }
        }

        public void Dispose()
        {
            lock (timers) timers.ForEach(t => t.Dispose());
            queue.CompleteAdding();
            if (!IsCurrent) thread.Join(5000);
        }
    }

    sealed class PhonePlatform : IPlatformServices
    {
        readonly UiThread ui;
        public PhonePlatform(UiThread ui) => this.ui = ui;
        public bool IsInvokeRequired => !ui.IsCurrent;
        /// <summary>
        /// RuntimePlatform is always Android and RequestedTheme always Light here, whatever the
        /// machine is set to. A real device reports the user's theme.
        /// </summary>
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => ui.Enqueue(action);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => ui.StartTimer(interval, callback);
        public Ticker CreateTicker() => new PhoneTicker(ui);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public string GetMD5Hash(string input) => GetHash(input);
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken token) => new HttpClient().GetStreamAsync(uri, token);
        /// <summary>
        /// Application.Properties has no store here, so asking for one throws, where Android gives
        /// the app its own isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no Application.Properties store on this phone");
        /// <summary>
        /// Opening a URI or quitting only writes a line to the output. No browser opens and the
        /// process keeps running.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[phone] open: {uri}");
        public void QuitApplication() => Console.WriteLine("[phone] quit");

        /// <summary>
        /// Named font sizes are fixed numbers here and ignore targetElementType and useOldSizes,
        /// where Android takes them from the system's text settings.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Caption => 12, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Body or NamedSize.Subtitle => 16, NamedSize.Title => 24, NamedSize.Header => 96, _ => 14,
        };

        // A rough size: text 8 wide a character and 20 high a line; controls at least 48 high.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var width = double.IsInfinity(widthConstraint) ? Phone.ScreenWidth : widthConstraint;
            var text = view switch
            {
                Label l => l.FormattedText?.ToString() ?? l.Text,
                Button b => b.Text,
                InputView i => string.IsNullOrEmpty(i.Text) ? i.Placeholder : i.Text,
                _ => null,
            };
            if (text == null) return new SizeRequest(new Size(view is Layout || view is ListView || view is WebView ? width : 48, 48));
            var size = new Size(Math.Min(width, text.Length * 8), Math.Max(1, Math.Ceiling(text.Length * 8 / width)) * 20);
            if (!(view is Label)) size.Height = Math.Max(size.Height, 48);
            return new SizeRequest(size);
        }
    }

    // Animations jump to their end: each tick moves time on by a second.
    sealed class PhoneTicker : Ticker
    {
        readonly UiThread ui;
        bool on;
        public PhoneTicker(UiThread ui) => this.ui = ui;
        protected override void DisableTimer() => on = false;

        protected override void EnableTimer()
        {
            if (!on) ui.Enqueue(Tick);
            on = true;
        }

        void Tick()
        {
            if (!on) return;
            SendSignals(1000);
            if (on) ui.Enqueue(Tick);
        }
    }

    sealed class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(Phone.ScreenWidth * 3, Phone.ScreenHeight * 3);
        public override Size ScaledScreenSize => new Size(Phone.ScreenWidth, Phone.ScreenHeight);
        /// <summary>
        /// The density is fixed at 3 and the screen size comes from Phone's constants, not from a
        /// display.
        /// </summary>
        public override double ScalingFactor => 3;
    }

    sealed class PhoneSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary here, so no system styles such as Device.Styles' BodyStyle resolve,
        /// unlike Android, which supplies them.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    // Keeps everything written to Console while the phone runs.
    sealed class CaptureWriter : TextWriter
    {
        readonly StringBuilder all = new StringBuilder();
        int taken;
        public override Encoding Encoding => Encoding.UTF8;
        public override void Write(char value) { lock (all) all.Append(value); }
        public override void Write(string value) { lock (all) all.Append(value); }
        public override void Write(char[] buffer, int index, int count) { lock (all) all.Append(buffer, index, count); }
        public override string ToString() { lock (all) return all.ToString(); }

        public string Take()
        {
            lock (all)
            {
                var text = all.ToString(taken, all.Length - taken);
                taken = all.Length;
                return text;
            }
        }
    }
}
