/*
 * Stand-in for the parts of the Android SDK (Mono.Android) that the project calls. The stand-in
 * phone has a browser but no store app: an intent for a market: URI throws, as on a phone without
 * the store; every other activity and each toast is written to the phone's output.
 */
using System;

namespace Android.App
{
    public static class Application
    {
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }
}

namespace Android.Content
{
    public class Context
    {
        public void StartActivity(Intent intent)
        {
            if (intent.Data != null && intent.Data.ToString().StartsWith("market:", StringComparison.OrdinalIgnoreCase))
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            Console.WriteLine($"[phone] activity: {intent}");
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public override string ToString() => $"Intent {{ act={Action} dat={Data} flg={Flags} }}";
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000,
        MultipleTask = 0x08000000,
        NewDocument = 0x00080000,
        ClearTop = 0x04000000,
        NewTask = 0x10000000
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string _value;

        Uri(string value) => _value = value;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _value;
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast
    {
        readonly string _text;
        readonly ToastLength _duration;

        Toast(string text, ToastLength duration)
        {
            _text = text;
            _duration = duration;
        }

        /// <summary>
        /// The context is ignored in this stub, while on Android MakeText uses it to build the
        /// toast.
        /// </summary>
        public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration) => new Toast(text, duration);

        /// <summary>
        /// This stub only writes the text and length to the console, where Android shows the toast
        /// on screen.
        /// </summary>
        public void Show() => Console.WriteLine($"[phone] toast ({_duration.ToString().ToLowerInvariant()}): {_text}");
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    public class Resource
    {
    }
}
