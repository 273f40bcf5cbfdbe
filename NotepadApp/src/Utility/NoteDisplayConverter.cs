/*
 * Builds an HtmlWebViewSource for a bound Note: a header with the access label, optional edit and
 * delete spans and the updated date, then the note body. Rich text bodies go through SanitizeHtml,
 * which parses the markup with HtmlAgilityPack, removes the listed element types, then drops
 * attributes judged by their name or their decoded, compacted value; plain text is HTML-encoded
 * inside a pre block.
 */
using System;
using System.Net;

using HtmlAgilityPack;
using NotepadApp.Models;
using NotepadApp.Services;
using Xamarin.Forms;

namespace NotepadApp.Utility
{
	/// <summary>
	/// A Note Display Value Converter
	/// </summary>
	public class NoteDisplayConverter : IValueConverter
    {
		/// <summary>
		/// Convert a Note
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			// Set the HTML
			HtmlWebViewSource htmlSource = new HtmlWebViewSource();

			// Set the Note
			Note note = value as Note;

			// When value is not a Note, including null, an HtmlWebViewSource with no Html set is
			// returned.
			if (note != null)
			{
				// Create the Note Access
				string noteAccess = "";

				// Note Access
				NoteAccess access = note.Access;

				// An access value other than these three leaves the label empty, so the header
				// begins straight with the date text.
				if (access == NoteAccess.Public)
				{
					noteAccess = Strings.Note + " " + Strings.Public;
				}
				else if (access == NoteAccess.Private)
				{
					noteAccess = Strings.Note + " " + Strings.Private;
				}
				else if (access == NoteAccess.PasswordProtected)
				{
					noteAccess = Strings.Note + " " + Strings.PasswordProtected;
				}

				string noteEditHTML = @"<div style=""font-size: 9pt; border-bottom: 1px solid; padding: 1px;"">" + noteAccess + @"";

				if (note.QuickEdit)
				{
					noteEditHTML += @" <span style=""color: #D0CCCC"">|</span> <span class=""editNote"">" + Strings.Edit + @"</span> <span style=""color: #D0CCCC"">|</span> <span class=""deleteNote"">" + Strings.Delete + @"</span>";
				}

				// The updated date is converted to local time before it fills the DateUpdatedText
				// format string.
				noteEditHTML += string.Format(Strings.DateUpdatedText, note.DateUpdated.ToLocalTime());

				if (note.Type == NoteType.RichText)
				{
					// Only the title is encoded here; the content is filtered rather than encoded
					// so its formatting markup still renders.
					htmlSource.Html = @"<html><title>" + WebUtility.HtmlEncode(note.Title) + @"</title><body>" + noteEditHTML + @"<div>" + SanitizeHtml(note.Content) + @"</div></body></html>";
				}
				else
				{
					htmlSource.Html = @"<html><title>" + WebUtility.HtmlEncode(note.Title) + @"</title><body>" + noteEditHTML + @"<pre>" + WebUtility.HtmlEncode(note.Content) + @"</pre></body></html>";
				}
			}

			// Return the HTML Source
			return htmlSource;
        }

		/// <summary>
		/// Remove scripting elements, event handlers and script URLs from formatted note markup
		/// </summary>
		/// <param name="html"></param>
		/// <returns></returns>
		private static string SanitizeHtml(string html)
		{
			// Null or empty markup is returned as is, skipping the parse.
			if (string.IsNullOrEmpty(html))
			{
				return html;
			}

			HtmlDocument doc = new HtmlDocument();
			doc.LoadHtml(html);

			// SelectNodes returns null rather than an empty collection when nothing matches, hence
			// the check.
			HtmlNodeCollection blocked = doc.DocumentNode.SelectNodes("//script|//iframe|//frame|//frameset|//object|//embed|//applet|//meta|//link|//base|//form");
			if (blocked != null)
			{
				foreach (HtmlNode node in blocked)
				{
					node.Remove();
				}
			}

			foreach (HtmlNode node in doc.DocumentNode.Descendants())
			{
				// Walking backwards lets an attribute be removed without shifting the indexes
				// still to visit.
				for (int i = node.Attributes.Count - 1; i >= 0; i--)
				{
					HtmlAttribute attr = node.Attributes[i];
					string name = attr.Name.ToLowerInvariant();
					string decoded = WebUtility.HtmlDecode(attr.Value ?? "");
					System.Text.StringBuilder compact = new System.Text.StringBuilder();
					// Example: a value of " Java&#x09;Script:x" decodes to " Java\tScript:x" and
					// compacts to "javascript:x", which matches the test below.
					foreach (char c in decoded)
					{
						if (!char.IsWhiteSpace(c) && !char.IsControl(c))
						{
							compact.Append(char.ToLowerInvariant(c));
						}
					}
					string value = compact.ToString();

					// A "data:image/png;base64,..." value is kept, while "data:text/html,..." is
					// removed.
					if (name.StartsWith("on") || name == "srcdoc" || name == "formaction"
						|| value.StartsWith("javascript:") || value.StartsWith("vbscript:")
						|| (value.StartsWith("data:") && !value.StartsWith("data:image/")))
					{
						attr.Remove();
					}
				}
			}

			return doc.DocumentNode.OuterHtml;
		}

		/// <summary>
		/// Convert Back
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning null makes the binding usable one way only.
            return null;
        }
    }
}
