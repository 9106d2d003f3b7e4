/*
 * Wraps an XBRL footnote resource. After the base Resource setup it keeps the element's text and
 * lets the element's own title, label and lang attributes override the inherited values.
 */
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using log4net;

namespace ZALRELIN.Tapioca.Linkbase
{
    public class Footnote : Resource
    {
        XElement thisFootnoteNode;

        public string Text { get; private set; }

        public CultureInfo Culture { get; private set; }

        internal Footnote(XElement footnoteElement, string label, string documentSource, ExtendedLink extendedLink)
            : base(footnoteElement, label, documentSource, extendedLink)
        {
            thisFootnoteNode = footnoteElement;
            Text = thisFootnoteNode.Value;
            // Culture is not derived from the element here, so it stays null.
            Culture = null;
            // Attributes are matched by local name only, so both xlink:label and a label attribute
            // in any other namespace set Label. A later match overwrites an earlier one.
            foreach (XAttribute attribute in thisFootnoteNode.Attributes())
            {
                if (attribute.Name.LocalName.Equals("title"))
                {
                    Title = attribute.Value;
                }
                else if (attribute.Name.LocalName.Equals("label"))
                {
                    Label = attribute.Value;
                }
                else if (attribute.Name.LocalName.Equals("lang"))
                {
                    Lang = attribute.Value;
                }
            }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public override bool IsLocator()
        {
            return false;
        }

        public override bool IsResource()
        {
            return true;
        }

    }
}
