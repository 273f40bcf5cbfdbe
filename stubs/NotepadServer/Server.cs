// A stand-in for the notes web service behind the app's NotepadWebApi.
// In-memory ASP.NET Core minimal API: users (register, login, update) and note synchronization.
using System.Reflection;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using NotepadApp.Common.Models;

namespace NotepadServer;

public static class Server
{
    /// <summary>Builds the app, binds it to <paramref name="url"/> (port 0 picks a free port), starts it and returns it.</summary>
    public static WebApplication Start(string url)
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        var store = new Store();

        app.MapPost("/api/users/register", async (HttpRequest req) =>
        {
            var user = await ReadBody<User>(req);
            if (string.IsNullOrEmpty(user?.Email) || string.IsNullOrEmpty(user.Password))
                return Error("Email and password are required.");
            var (result, error) = store.Register(user);
            return result != null ? Json(result) : Error(error);
        });

        app.MapPost("/api/users/login", async (HttpRequest req) =>
        {
            var user = await ReadBody<User>(req);
            if (string.IsNullOrEmpty(user?.Email) || string.IsNullOrEmpty(user.Password))
                return Error("Email and password are required.");
            var result = store.Login(user.Email, user.Password);
            return result != null ? Json(result) : Error("Invalid email or password.");
        });

        app.MapPut("/api/users/update", async (HttpRequest req) =>
        {
            var token = BearerToken(req);
            if (store.Authenticate(token) == null) return Results.Unauthorized();
            var user = await ReadBody<User>(req);
            if (user == null) return Error("A user is required.");
            var result = store.UpdateUser(token, user);
            return result != null ? Json(result) : Results.Unauthorized();
        });

        app.MapPost("/api/synchronizations", async (HttpRequest req) =>
        {
            var account = store.Authenticate(BearerToken(req));
            if (account == null) return Results.Unauthorized();
            var dto = await ReadBody<SynchronizationDto>(req);
            if (dto == null) return Error("A synchronization request is required.");
            return Json(store.Synchronize(account, dto));
        });

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    private static async Task<T> ReadBody<T>(HttpRequest req) where T : class
    {
        using var reader = new StreamReader(req.Body);
        var text = await reader.ReadToEndAsync();
        try { return JsonConvert.DeserializeObject<T>(text); }
        catch (JsonException) { return null; }
    }

    private static string BearerToken(HttpRequest req)
    {
        var header = req.Headers.Authorization.ToString();
        return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
    }

    // The shared models mark computed/list members (Note.Age, IsNew, Comments, ...) with System.Text.Json's
    // [JsonIgnore]; honour it here too so responses carry only the fields the client's Note has.
    private static readonly JsonSerializerSettings Settings = new() { ContractResolver = new SkipStjIgnored() };

    private class SkipStjIgnored : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization)
        {
            var property = base.CreateProperty(member, serialization);
            if (member.IsDefined(typeof(System.Text.Json.Serialization.JsonIgnoreAttribute), true)) property.Ignored = true;
            return property;
        }
    }

    private static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value, Settings), "application/json");

    private static IResult Error(string message) =>
        Results.Text(JsonConvert.SerializeObject(new { message }), "application/json", statusCode: 400);
}

/// <summary>All users, tokens and notes, guarded by one lock.</summary>
internal class Store
{
    internal class Account
    {
        public User Profile;            // stored without password or token
        public byte[] Salt, Hash;
        public Dictionary<string, (Note Note, DateTime Changed)> Notes = new();
        public Dictionary<string, DateTime> Deleted = new();   // tombstones: number -> server time
    }

    private static readonly TimeSpan TokenLifetime = TimeSpan.FromDays(30);
    private readonly object _lock = new();
    private readonly Dictionary<string, Account> _byEmail = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, (Account Account, DateTime Expires)> _tokens = new();
    private readonly HashSet<string> _numbers = new();   // every user and note number handed out

    public (User, string) Register(User user)
    {
        lock (_lock)
        {
            var email = user.Email.Trim();
            if (_byEmail.ContainsKey(email)) return (null, "This email is already registered.");
            var now = DateTime.UtcNow;
            var account = new Account
            {
                Profile = new User
                {
                    Number = NewNumber(), Email = email, Name = user.Name,
                    TimeZone = string.IsNullOrEmpty(user.TimeZone) ? "UTC" : user.TimeZone,
                    DefaultNoteAccess = user.DefaultNoteAccess, DefaultNoteType = user.DefaultNoteType,
                    DateCreated = now, DateUpdated = now
                },
                Salt = RandomNumberGenerator.GetBytes(16)
            };
            account.Hash = HashPassword(user.Password, account.Salt);
            _byEmail[email] = account;
            return (IssueToken(account), null);
        }
    }

    public User Login(string email, string password)
    {
        lock (_lock)
        {
            if (!_byEmail.TryGetValue(email.Trim(), out var account)) return null;
            if (!CryptographicOperations.FixedTimeEquals(HashPassword(password, account.Salt), account.Hash)) return null;
            return IssueToken(account);
        }
    }

    public Account Authenticate(string token)
    {
        lock (_lock) return FindAccount(token);
    }

    public User UpdateUser(string token, User user)
    {
        lock (_lock)
        {
            var account = FindAccount(token);
            if (account == null) return null;
            var p = account.Profile;
            if (!string.IsNullOrEmpty(user.TimeZone)) p.TimeZone = user.TimeZone;
            p.DefaultNoteAccess = user.DefaultNoteAccess;
            p.DefaultNoteType = user.DefaultNoteType;
            p.Name = user.Name;
            if (!string.IsNullOrEmpty(user.Password))
            {
                account.Salt = RandomNumberGenerator.GetBytes(16);
                account.Hash = HashPassword(user.Password, account.Salt);
            }
            p.DateUpdated = DateTime.UtcNow;
            return ToResponse(account, token, _tokens[token].Expires);
        }
    }

    public SynchronizationDto Synchronize(Account account, SynchronizationDto dto)
    {
        lock (_lock)
        {
            var now = DateTime.UtcNow;
            var touched = new HashSet<string>();
            var result = new SynchronizationDto
            {
                DeviceTime = dto.DeviceTime, LastSyncDeviceTime = dto.LastSyncDeviceTime,
                LastSyncWebTime = dto.LastSyncWebTime, WebTime = now,
                DeviceNewNotesReturn = new Dictionary<int, string>(),
                WebUpdatedNotes = new List<Note>(), WebDeletedNotes = new List<string>()
            };

            foreach (var note in dto.DeviceNewNotes ?? new List<Note>())
            {
                if (note == null) continue;
                var number = NewNumber();
                account.Notes[number] = (Copy(note, number), now);
                result.DeviceNewNotesReturn[note.Id] = number;
                touched.Add(number);
            }

            foreach (var note in dto.DeviceUpdatedNotes ?? new List<Note>())
            {
                if (string.IsNullOrEmpty(note?.Number) || !account.Notes.TryGetValue(note.Number, out var stored)) continue;
                var incoming = Copy(note, note.Number);
                if (incoming.DateUpdated < stored.Note.DateUpdated) continue;
                account.Notes[note.Number] = (incoming, now);
                touched.Add(note.Number);
            }

            foreach (var number in dto.DeviceDeletedNotes ?? new List<string>())
            {
                if (string.IsNullOrEmpty(number) || !account.Notes.Remove(number)) continue;
                account.Deleted[number] = now;
                touched.Add(number);
            }

            var since = Utc(dto.LastSyncWebTime);
            foreach (var (number, entry) in account.Notes)
                if (entry.Changed > since && !touched.Contains(number))
                    result.WebUpdatedNotes.Add(Copy(entry.Note, number));
            foreach (var (number, when) in account.Deleted)
                if (when > since && !touched.Contains(number))
                    result.WebDeletedNotes.Add(number);
            return result;
        }
    }

    private Account FindAccount(string token)
    {
        if (string.IsNullOrEmpty(token) || !_tokens.TryGetValue(token, out var entry)) return null;
        if (entry.Expires <= DateTime.UtcNow) { _tokens.Remove(token); return null; }
        return entry.Account;
    }

    private User IssueToken(Account account)
    {
        var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        var expires = DateTime.UtcNow + TokenLifetime;
        _tokens[token] = (account, expires);
        return ToResponse(account, token, expires);
    }

    private static User ToResponse(Account account, string token, DateTime expires)
    {
        var p = account.Profile;
        return new User
        {
            Number = p.Number, Email = p.Email, Name = p.Name, TimeZone = p.TimeZone,
            DefaultNoteAccess = p.DefaultNoteAccess, DefaultNoteType = p.DefaultNoteType,
            DateCreated = p.DateCreated, DateUpdated = p.DateUpdated,
            ApiToken = token, ApiTokenExpiration = expires, Password = null
        };
    }

    private string NewNumber()
    {
        string number;
        do number = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
        while (!_numbers.Add(number));
        return number;
    }

    /// <summary>A detached copy under the given number, with device ids dropped and dates as UTC.</summary>
    private static Note Copy(Note n, string number) => new Note
    {
        Number = number, Title = n.Title, Content = n.Content, Password = n.Password, Type = n.Type,
        Permission = n.Permission, Access = n.Access, Status = n.Status, QuickEdit = n.QuickEdit,
        QuickEditPassword = n.QuickEditPassword, DateCreated = Utc(n.DateCreated),
        DateUpdated = Utc(n.DateUpdated), DateDeleted = Utc(n.DateDeleted), Ip = n.Ip
    };

    private static DateTime Utc(DateTime d) => d.Kind switch
    {
        DateTimeKind.Utc => d,
        DateTimeKind.Local => d.ToUniversalTime(),
        _ => DateTime.SpecifyKind(d, DateTimeKind.Utc)
    };

    private static byte[] HashPassword(string password, byte[] salt) =>
        Rfc2898DeriveBytes.Pbkdf2(password, salt, 100_000, HashAlgorithmName.SHA256, 32);
}
