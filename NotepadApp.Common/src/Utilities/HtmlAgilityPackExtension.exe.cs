using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Text;

namespace NotepadApp.Utility
{
    public static class HtmlAgilityPackExtension
    {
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

        private static readonly HashSet<string> HiddenTags = new HashSet<string>
        {
            k.a(7664),
            k.a(555)
        };

        private enum TextState
        {
            StartLine,
            NotWhiteSpace,
            WhiteSpace
        }

        public static string ToPlainText(this HtmlDocument doc)
        {
            HtmlAgilityPackExtension.TextState state = HtmlAgilityPackExtension.TextState.StartLine;
            StringBuilder builder = new StringBuilder();
            HtmlAgilityPackExtension.AppendNodes(builder, ref state, new HtmlNode[] { doc.DocumentNode });

            return builder.ToString();
        }

        private static void AppendNodes(StringBuilder builder, ref HtmlAgilityPackExtension.TextState state, IEnumerable<HtmlNode> nodes)
        {
            HtmlTextNode textNode;

            foreach (HtmlNode node in nodes)
            {
                if (!(node is HtmlTextNode))
                {
                    string name = node.Name.ToLower();
                    if (name == k.a(7504))
                    {
                        builder.AppendLine();
                        state = HtmlAgilityPackExtension.TextState.StartLine;
                    }
                    else if (!HtmlAgilityPackExtension.HiddenTags.Contains(name))
                    {
                        if (HtmlAgilityPackExtension.InlineTags.Contains(name))
                        {
                            HtmlAgilityPackExtension.AppendNodes(builder, ref state, node.ChildNodes);
                        }
                        else
                        {
                            if (state != HtmlAgilityPackExtension.TextState.StartLine)
                            {
                                builder.AppendLine();
                                state = HtmlAgilityPackExtension.TextState.StartLine;
                            }

                            HtmlAgilityPackExtension.AppendNodes(builder, ref state, node.ChildNodes);

                            if (state != HtmlAgilityPackExtension.TextState.StartLine)
                            {
                                builder.AppendLine();
                                state = HtmlAgilityPackExtension.TextState.StartLine;
                            }
                        }
                    }
                }
                else
                {
                    textNode = (HtmlTextNode)node;

                    HtmlAgilityPackExtension.AppendChars(builder, ref state, HtmlEntity.DeEntitize(textNode.Text).ToCharArray());
                }
            }
        }

        private static void AppendChars(StringBuilder builder, ref HtmlAgilityPackExtension.TextState state, params char[] chars)
        {
            char[] array = chars;

            for (int index = 0; index < array.Length; index++)
            {
                char ch = array[index];

                if (char.IsWhiteSpace(ch))
                {
                    if (HtmlAgilityPackExtension.IsHardSpace(ch))
                    {
                        if (state == HtmlAgilityPackExtension.TextState.WhiteSpace)
                        {
                            builder.Append(' ');
                        }
                        builder.Append(' ');
                        state = HtmlAgilityPackExtension.TextState.NotWhiteSpace;
                    }
                    else if (state == HtmlAgilityPackExtension.TextState.NotWhiteSpace)
                    {
                        state = HtmlAgilityPackExtension.TextState.WhiteSpace;
                    }
                }
                else
                {
                    if (state == HtmlAgilityPackExtension.TextState.WhiteSpace)
                    {
                        builder.Append(' ');
                    }
                    builder.Append(ch);
                    state = HtmlAgilityPackExtension.TextState.NotWhiteSpace;
                }
            }
        }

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
