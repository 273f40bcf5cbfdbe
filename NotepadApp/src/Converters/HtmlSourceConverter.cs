/*
 * Wraps a bound value's text in an HtmlWebViewSource so a WebView can render it, and reads the
 * Html text back when converting back.
 */
using System.Globalization;

namespace NotepadApp.Converters;

public class HtmlSourceConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		var htmlWebViewSource = new HtmlWebViewSource();

		// A null value still yields a source, just with no Html set.
		if (value is not null)
		{
			htmlWebViewSource.Html = value.ToString();
        }
		
		return htmlWebViewSource;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return (value as HtmlWebViewSource)?.Html;
	}
}
