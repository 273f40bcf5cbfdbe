/*
 * Builds a complete HTML page from a Note so a WebView can show it read-only. The page has the
 * HTML-encoded title, then grey badges for the access level and shared editing plus the local
 * update time, then the body, rendered according to the note type. A value that is not a Note
 * gives an empty source, and converting back yields null.
 */
using System.Globalization;
using System.Net;
using NotepadApp.Common.Enums;
using NotepadApp.Common.Models;

namespace NotepadApp.Converters;

public class NoteDisplayConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
        var htmlWebViewSource = new HtmlWebViewSource();
        
		if (value is Note note)
		{
            // Stays empty for an access value outside the three cases, which leaves the first
            // badge with no text.
            string accessText = "";

            switch (note.Access)
            {
                case NoteAccess.Public:
                    accessText = "Public";
                    break;
                case NoteAccess.Private:
                    accessText = "Private";
                    break;
                case NoteAccess.PasswordProtected:
                    accessText = "Password Protected";
                    break;
            }

            var info = $"<span style='font-size:13px;color:#fff;background:#999;border-radius:3px;padding:2px 3px 1px 3px;'>{accessText}</span>";

            // The shared-edit badge appears only when QuickEdit is set.
            if (note.QuickEdit)
            {
                info += $" <span style='font-size:13px;color:#fff;background:#999;border-radius:3px;padding:2px 3px 1px 3px;'>Shared Edit</span>";
            }

            // The update time is converted to local time and formatted with the current culture's
            // default date and time text.
            info += $" <span style='font-size:13px; color:#666'>Updated: {note.DateUpdated.ToLocalTime()}</span>";

            if (note.Type == NoteType.RichText)
            {
                // Rich text content goes in as raw HTML so that its markup renders; only the title
                // is encoded.
                htmlWebViewSource.Html = $"<html><head><meta name='viewport' content='width=device-width, initial-scale=1'/><style>body{{font-family:sans-serif;line-height:140%;}}</style></head><body><h3>{WebUtility.HtmlEncode(note.Title)}</h3><div style='margin-bottom:20px;'>{info}</div><div>{note.Content}</div></body></html>";
            }
            else if (note.Type == NoteType.PlainText || note.Type == NoteType.Markdown)
            {
                // Plain text and Markdown are HTML-encoded and shown with pre-wrap, so line breaks
                // and spacing stay as typed and Markdown shows as its source text.
                htmlWebViewSource.Html = $"<html><head><meta name='viewport' content='width=device-width, initial-scale=1'/><style>body{{font-family:sans-serif;line-height:140%;}}</style></head><body><h3>{WebUtility.HtmlEncode(note.Title)}</h3><div style='margin-bottom:20px;'>{info}</div><div style='white-space: pre-wrap;'>{WebUtility.HtmlEncode(note.Content)}</div></body></html>";
            }
            else
            {
                // Any other note type gets a notice that links to the note by its Number instead
                // of showing its content.
                htmlWebViewSource.Html = $"<html><head><meta name='viewport' content='width=device-width, initial-scale=1'/><style>body{{font-family:sans-serif;line-height:140%;}}</style></head><body><h3>{WebUtility.HtmlEncode(note.Title)}</h3><div style='margin-bottom:20px;'>{info}</div><div>This note type isn't supported on the mobile app yet. Visit our website to view it.<br><br><a href='https://notes.example/notes/{note.Number}'>https://notes.example/notes/{note.Number}</a></div></body></html>";
            }

        }

        return htmlWebViewSource;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return null;
	}
}
