/*
 * Escapes text for use inside JavaScript string literals and HTML attributes, reverses such
 * escapes, and reduces HTML to plain text. The encoder and decoder each make a single pass. Runs
 * of characters that need no change are copied in bulk, and each special character or backslash
 * sequence is translated on its own. All methods are static and share no state.
 */
using System;
using System.Globalization;
using System.Text;
using HtmlAgilityPack;

namespace NotepadApp.Utility
{
    /// <summary>
    /// Helper methods for JavaScript string encoding and decoding.
    /// </summary>
    public static class StringUtil
    {
        /// <summary>
        /// A character is escaped if it is any code below 0x20, a quote, a backslash, one of the
        /// four HTML-sensitive characters, or U+0085, U+2028 or U+2029. Everything else is copied
        /// unchanged.
        /// </summary>
        private static bool JavaScriptStringEncodeShouldEncode(char c)
        {
            // Control chars are always encoded
            if (c < 0x20)
                return true;

            switch (c)
            {
                case '"':
                case '\\':
                    // Known special cases always encoded
                    return true;
                case '\'':
                case '&':
                case '<':
                case '>':
                    // These only need to be encoded if the string is going to get
                    // embedded inside an html tag attribute.  Since this is the
                    // most common use of this method, we'll go ahead and encode.
                    return true;
            }

            // Unicode newline chars have to be encoded as well
            return c == '\u0085' || c == 0x2028 || c == 0x2029;
        }

        private static void AppendCharAsUnicodeJavaScript(StringBuilder b, char c)
        {
            b.Append(@"\u");
            b.Append(((int)c).ToString(@"x4", CultureInfo.InvariantCulture));
        }

        /// <summary>
        ///   Encodes the string to be embedded in script and
        ///   protects against html injection attacks if the string is embedded inside an html attribute.
        /// </summary>
        public static string JavaScriptStringEncode(string value)
        {
            // Null and empty input both give an empty string, never null.
            if (String.IsNullOrEmpty(value))
                return String.Empty;

            // The builder is created only when the first character needs escaping, so input with
            // nothing to escape is returned as the same instance.
            StringBuilder b = null;
            int startingIndex = 0;
            int count = 0;

            // startingIndex and count track the pending run of unescaped characters. That run is
            // flushed just before an escape is written, or after the loop.
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];

                if (JavaScriptStringEncodeShouldEncode(c))
                {
                    if (b == null)
                        b = new StringBuilder(value.Length + 5);

                    if (count > 0)
                        b.Append(value, startingIndex, count);  // append unencoded segment

                    startingIndex = i + 1; // prep for next potential segment
                    count = 0;

                    switch (c)
                    {
                        case '"':
                            b.Append(@"\""");
                            break;
                        case '\\':
                            b.Append(@"\\");
                            break;
                        case '\t':
                            b.Append(@"\t");
                            break;
                        case '\b':
                            b.Append(@"\b");
                            break;
                        case '\n':
                            b.Append(@"\n");
                            break;
                        case '\r':
                            b.Append(@"\r");
                            break;
                        case '\f':
                            b.Append(@"\f");
                            break;
                        case '\v':
                            // \v is written as \u000b
                            AppendCharAsUnicodeJavaScript(b, c);
                            break;
                        default:
                            AppendCharAsUnicodeJavaScript(b, c);
                            break;
                    }
                }
                else
                {
                    count++;
                }
            }

            if (b == null)
                return value;

            // append remainder
            if (count > 0)
                b.Append(value, startingIndex, count);

            return b.ToString();

        }

        /// <summary>
        /// Decodes a JavaScript encoded encoded string, to it's original (unicode) string value.
        /// </summary>
        public static string JavaScriptStringDecode(string value, bool removeDoubleQuotes = false)
        {
            // Unrecognized escapes, including \v, keep their backslash. The character after the
            // backslash is then read as ordinary text.
            StringBuilder b = new StringBuilder();
            int startingIndex = 0;
            int count = 0;

            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] != '\\')
                {
                    count++;
                    continue;
                }

                if (count > 0)
                    b.Append(value, startingIndex, count);  // append undecoded segment

                // Pointing at the backslash means that, if the backslash must be kept, the pending
                // run starts with it.
                startingIndex = i;
                count = 0;

                // A trailing backslash becomes the start of the remainder run and is appended
                // after the loop.
                if (i >= value.Length - 1)
                {
                    // a trailing '\' is kept as it is
                    count++;
                    continue;
                }

                bool passThrough = false;
                char c;

                switch (value[i + 1])
                {
                    case '\\':
                        c = '\\';
                        break;
                    case '\'':
                        c = '\'';
                        break;
                    case '"':
                        c = '"';
                        break;
                    case 'n':
                        c = '\n';
                        break;
                    case 'r':
                        c = '\r';
                        break;
                    case 't':
                        c = '\t';
                        break;
                    case 'b':
                        c = '\b';
                        break;
                    case 'f':
                        c = '\f';
                        break;
                    case 'u':
                    case 'U':
                        // try to get the 4 hex digits that follow '\u'
                        if (i < value.Length - 5)
                        {   // 'u' followed by 4 chars can still fit into the string
                            int charCode;
                            if (int.TryParse(value.Substring(i + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out charCode))
                            {
                                c = (char)charCode;
                                i += 4; // move the main loop counter past the already processed 4 hex chars
                                break;
                            }
                        }
                        // hex parsing failed, the '\' is passed through
                        c = '\\';
                        // Only the backslash is appended. Because i is not advanced, the next
                        // character is read again as ordinary text, so "\q" stays "\q".
                        passThrough = true;
                        break;
                    default:
                        // all other cases are pass-through
                        c = '\\';
                        passThrough = true;
                        break;
                }

                // skip past the sequence we just processed
                if (!passThrough)
                    i++;

                startingIndex = i + 1; // prep for next potential segment

                // finally append the decoded char
                b.Append(c);
            }

            // append remainder
            if (count > 0)
                b.Append(value, startingIndex, count);

            // Stripping runs after decoding, so an escaped \" at either end is removed as well. At
            // most one quote is taken from each end, and a lone quote leaves an empty string.
            if (removeDoubleQuotes && b.Length > 0)
            {
                if (b[0] == '"')
                    b.Remove(0, 1);
                if (b.Length > 0 && b[b.Length - 1] == '"')
                    b.Remove(b.Length - 1, 1);
            }

            return b.ToString();
        }

        /// <summary>
        /// Returns whatever ToPlainText produces for the parsed markup. If parsing or conversion
        /// throws, the input is returned unchanged.
        /// </summary>
        public static string HtmlToText(this string html)
        {
            try
            {
                var htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(html);
                return htmlDoc.ToPlainText();
            }
            catch (Exception)
            {
                return html;
            }
        }

    }

}
