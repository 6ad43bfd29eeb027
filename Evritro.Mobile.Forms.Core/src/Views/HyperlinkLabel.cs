/*
 * A label that parses links written as [text](target) out of RawText. It returns the plain text,
 * with each link replaced by its visible text, together with a list of the links and their
 * positions. HyperlinkLabelLink holds one link's text, target and start index.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.Forms.Core.Views
{
    public class HyperlinkLabel : Label
    {
        public static readonly BindableProperty RawTextProperty =
            BindableProperty.Create("RawText", typeof(string), typeof(HyperlinkLabel), default(string), BindingMode.TwoWay);

        public string RawText
        {
            get { return (string)GetValue(RawTextProperty); }
            set { SetValue(RawTextProperty, value); }
        }

        public string GetText(out List<HyperlinkLabelLink> links)
        {
            links = new List<HyperlinkLabelLink>();

            if (RawText == null)
            {
                return null;
            }

            // Group 1 is the bracketed text; group 2 is the target, which stops at whitespace, ')'
            // or '^'.
            string pattern = @"\[([^]]*)\]\(([^\s^\)]*)\)";
            MatchCollection matches = Regex.Matches(RawText, pattern, RegexOptions.IgnoreCase);

            string text = RawText;

            for (int i = 0; i < matches.Count; i++)
            {
                string value = matches[i].Groups[0].Value;
                string textValue = matches[i].Groups[1].Value;
                string linkValue = matches[i].Groups[2].Value;

                // This searches the text as already rewritten, so Start indexes the returned text:
                // "see [here](x)" becomes "see here" with Start 4.
                int start = text.IndexOf(value);

                if (start > -1)
                {
                    text = text.Substring(0, start) + textValue + text.Substring(start + value.Length);
                    links.Add(new HyperlinkLabelLink(textValue, linkValue, start));
                }
            }

            return text;
        }
    }

    public class HyperlinkLabelLink
    {
        internal HyperlinkLabelLink(string text, string link, int start)
        {
            Text = text;
            Link = link;
            Start = start;
        }

        public string Text { get; }

        public string Link { get; }

        public int Start { get; }
    }
}
