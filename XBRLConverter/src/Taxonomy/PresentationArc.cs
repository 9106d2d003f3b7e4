/*
 * Extends Arc with the preferredLabel role of a presentation arc, read once at construction.
 */
using XBRLConverter.XML.www_w3_org_1999_xlink;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;
using XBRLConverter.XML.www_xbrl_org_2003_XLink;

namespace XBRLConverter.Taxonomy
{
    public class PresentationArc : Arc
    {
        public PresentationArc(TaxonomyXBRL taxonomy, presentationArc arc) 
            : base(taxonomy, arc)
        {
            this.preferedLabel = arc.preferredLabel;
        }

        public string preferedLabel { get; private set; }
    }
}
