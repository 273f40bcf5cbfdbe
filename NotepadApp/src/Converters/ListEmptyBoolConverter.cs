/*
 * Yields true when the bound collection is null or has no items, for one-way bindings only.
 */
using System.Collections;
using System.Globalization;

namespace NotepadApp.Converters;

public class ListEmptyBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Any non-null value must implement ICollection, or the cast throws.
        return (value == null) || ((ICollection)value).Count == 0;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("OneWay binding only");
    }
}
