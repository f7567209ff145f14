// Stand-in for the controls library's converter from flow-document XAML to HTML: the common
// block and inline elements become their HTML counterparts, text is escaped, and elements it does
// not know give their content only.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace MTControls.Helpers.XAMLtoHTML
{
    public static class HtmlFromXamlConverter
    {
        private static readonly Dictionary<string, string> Tags = new Dictionary<string, string>
        {
            { "FlowDocument", "html" }, { "Section", "div" }, { "Paragraph", "p" }, { "Run", "span" },
            { "Span", "span" }, { "Bold", "b" }, { "Italic", "i" }, { "Underline", "u" }, { "LineBreak", "br" },
            { "List", "ul" }, { "ListItem", "li" }, { "Hyperlink", "a" }, { "Table", "table" },
            { "TableRowGroup", "tbody" }, { "TableRow", "tr" }, { "TableCell", "td" },
        };

        public static string ConvertXamlToHtml(string xaml)
        {
            var html = new StringBuilder();
            Write(XElement.Parse(xaml), html);
            return html.ToString();
        }

        private static void Write(XNode node, StringBuilder html)
        {
            var text = node as XText;
            if (text != null)
            {
                html.Append(WebUtility.HtmlEncode(text.Value));
                return;
            }
            var element = node as XElement;
            if (element == null)
                return;
            // Property elements such as <Paragraph.Inlines> only wrap content.
            string tag;
            if (element.Name.LocalName.Contains('.') || !Tags.TryGetValue(element.Name.LocalName, out tag))
                tag = null;
            if (tag != null)
            {
                html.Append('<').Append(tag);
                var uri = element.Attribute("NavigateUri");
                if (tag == "a" && uri != null)
                    html.Append(" href=\"").Append(WebUtility.HtmlEncode(uri.Value)).Append('"');
                html.Append('>');
                if (tag == "br")
                    return;
            }
            var content = element.Attribute("Text");
            if (content != null)
                html.Append(WebUtility.HtmlEncode(content.Value));
            foreach (XNode child in element.Nodes())
                Write(child, html);
            if (tag != null)
                html.Append("</").Append(tag).Append('>');
        }
    }
}
