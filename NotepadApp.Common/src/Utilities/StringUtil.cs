using HtmlAgilityPack;
using NotepadApp.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace NotepadApp.Common.Utilities;

public class StringUtil
{
    static bool CharRequiresJavaScriptEncoding(char c)
    {
        return c < 0x20    // control chars
                || c == '"'
                || c == '\\'
                || c == '\''
                || c == '<'
                || c == '>'
                || c == '&'
                || c == 0x85
                || c == 0x2028
                || c == 0x2029;
    }

    static void AppendCharAsUnicodeJavaScript(StringBuilder builder, char c)
    {
        builder.Append(@"\u");
        builder.Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Tracks a pending run of plain characters by startIndex and count, and flushes it only when
    /// an escape is needed. For a"b it flushes a, appends a backslash and a quote, then flushes b
    /// at the end. Null or empty input returns an empty string.
    /// </summary>
    public static string JavaScriptStringEncode(string value)
    {
        if (string.IsNullOrEmpty(value))
            return string.Empty;

        // Don't create the StringBuilder unless necessary
        StringBuilder b = null;

        int startIndex = 0;
        int count = 0;
        for (int i = 0; i < value.Length; i++)
        {
            var c = value[i];

            // Append the unhandled characters (that do not require special treament)
            // to the string builder when special characters are detected.
            if (CharRequiresJavaScriptEncoding(c))
            {
                if (b == null)
                    b = new StringBuilder(value.Length + 5);

                if (count > 0)
                    b.Append(value, startIndex, count);

                // The escaped character itself is consumed, so the next plain run starts after it.
                startIndex = i + 1;
                count = 0;

                switch (c)
                {
                    case '\r':
                        b.Append(@"\r");
                        continue;
                    case '\t':
                        b.Append(@"\t");
                        continue;
                    case '\"':
                        b.Append("\\\"");
                        continue;
                    case '\\':
                        b.Append(@"\\");
                        continue;
                    case '\n':
                        b.Append(@"\n");
                        continue;
                    case '\b':
                        b.Append(@"\b");
                        continue;
                    case '\f':
                        b.Append(@"\f");
                        continue;
                    default:
                        AppendCharAsUnicodeJavaScript(b, c);
                        continue;
                }
            }

            count++;
        }

        // No character needed escaping, so the original instance is returned without allocating.
        if (b == null)
            return value;
        
        if (count > 0)
            b.Append(value, startIndex, count);
        
        return b.ToString();
    }

    /// <summary>
    /// value must not be null. Copies plain runs the same way as the encoder and replaces each
    /// recognised backslash pair with one character. An unknown escape such as \q appends the
    /// backslash alone and leaves q to be copied as plain text, so it comes out unchanged.
    /// </summary>
    public static string JavaScriptStringDecode(string value, bool removeDoubleQuotes = false)
    {
        var builder = new StringBuilder();

        int startIndex = 0;
        int count = 0;
        for (int i = 0; i < value.Length; i++)
        {
            // Append the unhandled characters (that do not require special treament)
            // to the string builder when special characters are detected.
            if (value[i] == '\\')
            {
                if (count > 0)
                {
                    builder.Append(value, startIndex, count);
                    startIndex = i;
                    count = 0;
                }

                if (i < value.Length - 1)
                {
                    var nextChar = value[i + 1];

                    var nextCharIsNotSupportedChar = false;
                    char unescapedChar;
                    switch (nextChar)
                    {
                        case 'r':
                            unescapedChar = '\r';
                            break;

                        case 't':
                            unescapedChar = '\t';
                            break;

                        case 'n':
                            unescapedChar = '\n';
                            break;

                        case 'b':
                            unescapedChar = '\b';
                            break;

                        case 'f':
                            unescapedChar = '\f';
                            break;

                        case '\\':
                            unescapedChar = '\\';
                            break;

                        case '\'':
                            unescapedChar = '\'';
                            break;

                        case '"':
                            unescapedChar = '"';
                            break;

                        case 'U':
                        case 'u':
                            if (i < value.Length - 5)
                            {
                                if (int.TryParse(value.Substring(i + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var unicodeValue))
                                {
                                    unescapedChar = (char)unicodeValue;
                                    // Skips the four digits here; the shared i++ below then skips
                                    // the u.
                                    i += 4;
                                }
                                else
                                {
                                    unescapedChar = '\\';
                                    // Invalid hex keeps the backslash and lets the u and the
                                    // digits be copied literally.
                                    nextCharIsNotSupportedChar = true;
                                }
                            }
                            else
                            {
                                unescapedChar = '\\';
                                nextCharIsNotSupportedChar = true;
                            }
                            break;

                        default:
                            unescapedChar = '\\';
                            nextCharIsNotSupportedChar = true;
                            break;
                    }

                    // For a supported escape the second character is consumed too; otherwise it is
                    // re-read as plain text on the next pass.
                    if (!nextCharIsNotSupportedChar)
                        i++;

                    startIndex = i + 1;

                    builder.Append(unescapedChar);

                    continue;
                }
            }
            count++;
        }

        if (count > 0)
            builder.Append(value, startIndex, count);

        // Runs after unescaping, so one leading and one trailing quote are removed even if they
        // came from an escape.
        if (removeDoubleQuotes && builder.Length > 0)
        {
            if (builder[0] == '"')
                builder.Remove(0, 1);

            if (builder.Length > 0 && builder[builder.Length - 1] == '"')
                builder.Remove(builder.Length - 1, 1);
        }

        return builder.ToString();
    }

    /// <summary>
    /// If HtmlAgilityPack fails to load or convert the markup, the original string is returned
    /// unchanged.
    /// </summary>
    public static string HtmlToText(string html)
    {
        try
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            return doc.ToPlainText();
        }
        catch(Exception ex)
        {
            return html;
        }
    }
}
