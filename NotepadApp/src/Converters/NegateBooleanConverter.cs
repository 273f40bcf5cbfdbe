/*
 * Inverts a bound bool in both directions, so two-way bindings round-trip; a non-bool value makes
 * the cast throw.
 */
using System.Globalization;

namespace NotepadApp.Converters;

public class NegateBooleanConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return !(bool)value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return !(bool)value;
    }
}
