/*
 * Maps a NoteAccess value to its display text for one-way use, and converting back always yields
 * null.
 */
using System.Globalization;
using NotepadApp.Common.Enums;

namespace NotepadApp.Converters;

public class NoteAccessDisplayConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The value must be a NoteAccess, or the cast throws.
        if ((NoteAccess)value == NoteAccess.Public)
        {
            return "Public";
        }
        else if ((NoteAccess)value == NoteAccess.Private)
        {
            return "Private";
        }
        else if ((NoteAccess)value == NoteAccess.PasswordProtected)
        {
            return "Password Protected";
        }

        // Any other NoteAccess value is returned unchanged, so the binding shows it as it is.
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return null;
    }
}
