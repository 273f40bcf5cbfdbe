/*
 * Yields true when the bound value's string form differs from the converter parameter's string
 * form; it is for one-way bindings only.
 */
using System.Globalization;

namespace NotepadApp.Converters;

public class EnumToBoolNegateConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Enum values compare by name, so Private against the parameter "Public" gives true.
        return value.ToString() != parameter.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("OneWay binding only");
    }
}
