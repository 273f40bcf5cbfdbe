/*
 * Turns a parsed HTML document into plain text by walking its node tree. AppendNodes recurses
 * through elements, and AppendChars writes text; both share a TextState passed by ref, which
 * records whether the output sits at a line start, just after text, or after whitespace not yet
 * written. An element found in HiddenTags is skipped with its whole subtree. One found in
 * InlineTags is walked in place. Any other element is treated as a block and gets a line break
 * before and after it. Each text node is de-entitized, and runs of ordinary whitespace collapse to
 * one space.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Text;

namespace NotepadApp.Utility
{
    public static class HtmlAgilityPackExtension
    {
        /// <summary>
        /// Element names whose children are walked with no line breaks added around them; the names
        /// come from k.a lookups.
        /// </summary>
        private static readonly HashSet<string> InlineTags = new HashSet<string>
        {
            k.a(7511),
            k.a(7509),
            k.a(7513),
            k.a(7519),
            k.a(7585),
            k.a(7588),
            k.a(7593),
            k.a(7601),
            k.a(7610),
            k.a(7615),
            k.a(7555),
            k.a(7558),
            k.a(7562),
            k.a(7565),
            k.a(7574),
            k.a(7578),
            k.a(7576),
            k.a(7580),
            k.a(7651),
            k.a(7655),
            k.a(7659),
            k.a(7666),
            k.a(7664),
            k.a(7675),
            k.a(7676),
            k.a(7616),
            k.a(7620),
            k.a(7631),
            k.a(7633),
            k.a(7643),
            k.a(546)
        };

        /// <summary>
        /// Element names whose subtree is left out of the output; it is checked before InlineTags,
        /// so a name in both sets is hidden.
        /// </summary>
        private static readonly HashSet<string> HiddenTags = new HashSet<string>
        {
            k.a(7664),
            k.a(555)
        };

        /// <summary>
        /// StartLine means nothing has been written since the last line break. NotWhiteSpace means
        /// the last thing written was visible. WhiteSpace means a space is owed and will be written
        /// only if visible text follows.
        /// </summary>
        private enum TextState
        {
            StartLine,
            NotWhiteSpace,
            WhiteSpace
        }

        public static string ToPlainText(this HtmlDocument doc)
        {
            TextState state = TextState.StartLine;
            StringBuilder builder = new StringBuilder();
            // Wraps the root in an array so it goes through the same element handling as every
            // other node. At StartLine no leading break is written.
            AppendNodes(builder, ref state, new HtmlNode[] { doc.DocumentNode });

            // Leading and trailing ordinary whitespace never reach the output, but the text can
            // end with a line break when the last block closed after some text.
            return builder.ToString();
        }

        private static void AppendNodes(StringBuilder builder, ref TextState state, IEnumerable<HtmlNode> nodes)
        {
            HtmlTextNode textNode;

            foreach (HtmlNode node in nodes)
            {
                if (!(node is HtmlTextNode))
                {
                    string name = node.Name.ToLower();
                    // This one element name only forces a line break. Its children are not
                    // visited.
                    if (name == k.a(7504))
                    {
                        builder.AppendLine();
                        state = TextState.StartLine;
                    }
                    else if (!HiddenTags.Contains(name))
                    {
                        if (InlineTags.Contains(name))
                        {
                            AppendNodes(builder, ref state, node.ChildNodes);
                        }
                        else
                        {
                            // The break is written only when text is already on the current line,
                            // so nested or adjacent blocks do not stack up blank lines.
                            if (state != TextState.StartLine)
                            {
                                builder.AppendLine();
                                state = TextState.StartLine;
                            }

                            AppendNodes(builder, ref state, node.ChildNodes);

                            // Closing the block resets to StartLine, which drops any owed space.
                            // For example, "<p>a </p>" yields "a" followed by a newline, not "a ".
                            if (state != TextState.StartLine)
                            {
                                builder.AppendLine();
                                state = TextState.StartLine;
                            }
                        }
                    }
                }
                else
                {
                    textNode = (HtmlTextNode)node;

                    // Entities are decoded before whitespace handling, so an encoded no-break
                    // space counts as a hard space.
                    AppendChars(builder, ref state, HtmlEntity.DeEntitize(textNode.Text).ToCharArray());
                }
            }
        }

        private static void AppendChars(StringBuilder builder, ref TextState state, params char[] chars)
        {
            for (int index = 0; index < chars.Length; index++)
            {
                char ch = chars[index];

                // Trace "a  b": a is written; the first space moves to WhiteSpace; the second
                // space changes nothing; at b the owed space is written, giving "a b".
                if (char.IsWhiteSpace(ch))
                {
                    // A hard space is never collapsed. It writes any owed space first, then writes
                    // itself as a plain ' ' character rather than the original character.
                    if (IsHardSpace(ch))
                    {
                        if (state == TextState.WhiteSpace)
                        {
                            builder.Append(' ');
                        }
                        builder.Append(' ');
                        state = TextState.NotWhiteSpace;
                    }
                    else if (state == TextState.NotWhiteSpace)
                    {
                        state = TextState.WhiteSpace;
                    }
                }
                else
                {
                    // At StartLine no owed space exists, so text after a line break starts with no
                    // indent.
                    if (state == TextState.WhiteSpace)
                    {
                        builder.Append(' ');
                    }
                    builder.Append(ch);
                    state = TextState.NotWhiteSpace;
                }
            }
        }

        /// <summary>
        /// True only for no-break space (U+00A0), figure space (U+2007) and narrow no-break space
        /// (U+202F).
        /// </summary>
        private static bool IsHardSpace(char ch)
        {
            switch (ch)
            {
                case '\u00a0':
                case '\u2007':
                case '\u202f':
                    return true;
                default:
                    return false;
            }
        }
    }
}
