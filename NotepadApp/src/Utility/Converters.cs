/*
 * Provides Xamarin.Forms binding converters and one navigation helper. Each converter stands
 * alone: Convert maps a bound value to a view value, and ConvertBack reverses it, returns null, or
 * throws. After each push, the navigation helper trims the stack to at most two pages.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace NotepadApp.Utility
{
    public class ListEmptyBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null list counts as empty, the same as a zero count. Any other value must
            // implement ICollection for the cast to succeed.
            return value == null || ((ICollection)value).Count == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }

    public static class NavigationExtension
    {
        /// <summary>
        /// Pushes first, then removes the page just below the top until two remain, so only the
        /// root page and the new page are left. For example, stack A,B,C with D pushed becomes
        /// A,B,D and then A,D.
        /// </summary>
        public static async Task GoToAsync(this INavigation navigation, Page page)
        {
            // add to navigation
            await navigation.PushAsync(page);

            //remove any extra pages which could be in the stack
            while (navigation.NavigationStack.Count > 2)
            {
                navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
            }
        }
    }

    public class NoteAccessDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var noteAccess = (NoteAccess)value;

            // Values that match none of the three members are returned unchanged rather than as
            // text.
            return noteAccess == NoteAccess.Public ? "Public" : noteAccess == NoteAccess.Private ? "Private" : noteAccess == NoteAccess.PasswordProtected ? "Password protected" : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Negation is its own inverse, so a value converted both ways returns to what it was.
            return !(bool)value;
        }
    }

    public class HtmlSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var htmlSource = new HtmlWebViewSource();
            // A null input still produces an empty source object rather than null.
            if (value != null)
            {
                htmlSource.Html = value.ToString();
            }
            return htmlSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var htmlWebViewSource = value as HtmlWebViewSource;
            // A missing or empty Html string maps back to null.
            if (value is HtmlWebViewSource && htmlWebViewSource != null && !String.IsNullOrEmpty(htmlWebViewSource.Html))
            {
                return htmlWebViewSource.Html;
            }
            return null;
        }
    }
}
