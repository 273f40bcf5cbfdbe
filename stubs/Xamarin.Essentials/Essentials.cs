/*
 * Stand-in for the Xamarin.Essentials 1.8.1 members the project calls; its netstandard build
 * throws NotImplementedInReferenceAssemblyException for every device call on this machine.
 * Opened URLs, shares and e-mails are written to the phone's output; the network state is the
 * machine's own; preferences and secure storage are kept in files in the app data folder.
 */
using System.Net.NetworkInformation;
using System.Text.Json;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"[phone] open: {uri}");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"[phone] share: title={request.Title}; subject={request.Subject}; text={request.Text}; uri={request.Uri}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
        public List<string> Cc { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"[phone] e-mail: to={string.Join(",", message.To ?? new List<string>())}; cc={string.Join(",", message.Cc ?? new List<string>())}; subject={message.Subject}; body={message.Body}");
            return Task.CompletedTask;
        }
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        /// <summary>
        /// Only Internet or None comes back, taken from whether the machine has a network adapter
        /// up. Local, ConstrainedInternet and Unknown never do, unlike a device, which checks its
        /// connection.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }

    /// <summary>
    /// The stand-in phone's device information; the project only names the type.
    /// </summary>
    public static class DeviceInfo
    {
    }

    public static class Preferences
    {
        static readonly Store store = new Store("preferences.json");

        public static bool Get(string key, bool defaultValue) => store.TryGet(key, out var value) ? bool.Parse(value) : defaultValue;

        public static string Get(string key, string defaultValue) => store.TryGet(key, out var value) ? value : defaultValue;

        public static void Set(string key, bool value) => store.Set(key, value.ToString());

        public static void Set(string key, string value) => store.Set(key, value);
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values sit as plain JSON in a file with no encryption, unlike Xamarin.Essentials on
        /// Android, which encrypts them with a Keystore key.
        /// </summary>
        static readonly Store store = new Store("securestorage.json");

        public static Task<string> GetAsync(string key) => Task.FromResult(store.TryGet(key, out var value) ? value : null);

        public static Task SetAsync(string key, string value)
        {
            store.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => store.Set(key, null);

        public static void RemoveAll() => store.Clear();
    }

    /// <summary>
    /// A string dictionary kept as a JSON file in the app data folder.
    /// </summary>
    class Store
    {
        readonly string fileName;

        public Store(string fileName) => this.fileName = fileName;

        string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), fileName);

        Dictionary<string, string> Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        public bool TryGet(string key, out string value) => Read().TryGetValue(key, out value);

        public bool Set(string key, string value)
        {
            var values = Read();
            var existed = values.Remove(key);
            if (value != null)
                values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            return existed;
        }

        public void Clear() => File.Delete(FilePath);
    }
}
