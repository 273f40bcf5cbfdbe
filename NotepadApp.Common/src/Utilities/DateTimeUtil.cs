/*
 * Formats dates and relative ages, and converts between UTC and named system time zones. Every
 * conversion helper catches any failure, such as an unknown zone id, and falls back to the
 * unconverted input instead of throwing.
 */
using System.Globalization;

namespace NotepadApp.Common.Utilities;

public class DateTimeUtil
{
    /// <summary>
    /// Compares against DateTime.UtcNow, so date must be UTC; the first bucket whose threshold
    /// exceeds the elapsed time picks the unit. For example, 90 seconds yields "1 minute ago" and
    /// 25 hours yields "1 day ago".
    /// </summary>
    public static string HowLongAgo(DateTime date)
    {
        var now = DateTime.UtcNow;
        var span = now.Subtract(date);

        if (span < new TimeSpan(0, 0, 0, 60))
            return $"{span.Seconds} second{(span.Seconds > 1 ? "s" : "")} ago";

        if (span < new TimeSpan(0, 0, 60, 0))
            return $"{span.Minutes} minute{(span.Minutes > 1 ? "s" : "")} ago";

        if (span < new TimeSpan(0, 24, 0, 0))
            return $"{span.Hours} hour{(span.Hours > 1 ? "s" : "")} ago";

        if (span < new TimeSpan(31, 0, 0, 0))
            return $"{span.Days} day{(span.Days > 1 ? "s" : "")} ago";

        // From 31 days on, this counts calendar months rather than elapsed time: January 2023 to
        // March 2024 gives 2 + 12 = 14, which falls through to 14 / 12 = 1 year.
        var months = (now.Month - date.Month) + (12 * (now.Year - date.Year));
        if (months < 12)
            return $"{months} month{(months > 1 ? "s" : "")} ago";

        var years = months / 12;
        return $"{years} year{(years > 1 ? "s" : "")} ago";
    }

    public static string DatetimeToString(DateTime? datetime)
    {
        if (datetime == null) return "";

        return ((DateTime)datetime).ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string DatetimeToString(DateTime? datetime, string timezone, string format)
    {
        if (datetime == null) return "";

        DateTime parsedDatetime;

        try
        {
            parsedDatetime = TimeZoneInfo.ConvertTimeBySystemTimeZoneId((DateTime)datetime, timezone);
        }
        catch
        {
            parsedDatetime = (DateTime)datetime;
        }

        // An empty or null format defaults to a 12-hour clock with AM/PM, unlike the 24-hour form
        // of the single-argument overload.
        if (string.IsNullOrEmpty(format)) format = "yyyy-MM-dd hh:mm:ss tt";

        return parsedDatetime.ToString(format);
    }

    public static string DatetimeToString(DateTime? datetime, string timezone)
    {
        return DatetimeToString(datetime, timezone, null);
    }

    public static TimeSpan? TryParseTimeString(string time)
    {
        if (string.IsNullOrEmpty(time)) return null;

        // Only the exact colon-separated form matches: "14:05:30" gives 14h 5m 30s, while a value
        // with a day part such as "1.02:00:00" returns null.
        if (TimeSpan.TryParseExact(time, @"hh\:mm\:ss", CultureInfo.InvariantCulture, out var parsedTime))
            return parsedTime;

        return null;
    }

    public static DateTime? ConvertToUtc(DateTime? datetime, string timezone)
    {
        if (datetime == null) return null;

        try
        {
            return TimeZoneInfo.ConvertTimeToUtc((DateTime)datetime, TimeZoneInfo.FindSystemTimeZoneById(timezone));
        }
        catch
        {
            return datetime;
        }
    }

    public static DateTime? ConvertToLocal(DateTime? datetime, string timezone)
    {
        if (datetime == null) return null;

        DateTime parsedDatetime;

        try
        {
            parsedDatetime = TimeZoneInfo.ConvertTimeBySystemTimeZoneId((DateTime)datetime, timezone);
        }
        catch
        {
            parsedDatetime = (DateTime)datetime;
        }

        return parsedDatetime;
    }
}
