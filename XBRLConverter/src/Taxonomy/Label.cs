/*
 * Turns a 2003 linkbase label or a 2008 generic label into a Resource with its text and language;
 * both public constructors delegate to the shared one with the element's extra attributes.
 */
using System.Xml;
using XBRLConverter.XML.www_w3_org_1999_xlink;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;
using XBRLConverter.XML.xbrl_org_2008_label;
using XBRLConverter.XML.www_xbrl_org_2003_XLink;

namespace XBRLConverter.Taxonomy
{
    public class Label : Resource
    {
        public string Lang { get; set; }
        public string Text { get; set; }
        public Label(TaxonomyXBRL taxonomy, resourceType resource, XmlAttribute[] anyAttr)
            : base(taxonomy, resource)
        {
            if (resource.Any != null && resource.Any.Length > 0)
            {
                // Only the first child node's Value becomes Text; a label with no child nodes
                // keeps Text null.
                Text = resource.Any[0].Value;
            }
            if (anyAttr != null)
            {
                foreach (var attr in anyAttr)
                {
                    // Matches on local name only, so a lang attribute in any namespace counts; the
                    // first one found wins.
                    if (attr.LocalName == "lang")
                    {
                        Lang = attr.Value;
                        break;
                    }
                }
            }
        }
        public Label(TaxonomyXBRL taxonomy, XBRLConverter.XML.xbrl_org_2008_label.label resource)
            : this(taxonomy, resource, resource.AnyAttr)
        {
        }

        public Label(TaxonomyXBRL taxonomy, XBRLConverter.XML.www_xbrl_org_2003_linkbase.label resource)
            : this(taxonomy, resource, resource.AnyAttr)
        {
        }
    }
}
