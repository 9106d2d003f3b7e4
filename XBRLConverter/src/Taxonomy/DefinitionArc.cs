/*
 * Extends Arc with the dimensional attributes of a definition arc (context element, target role,
 * closed and usable), copied once at construction.
 */
using XBRLConverter.XML.www_w3_org_1999_xlink;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;
using XBRLConverter.XML.www_xbrl_org_2003_XLink;

namespace XBRLConverter.Taxonomy
{
    public class DefinitionArc : Arc
    {
        /// <summary>
        /// GenericElement.CreateTaxonomyElement tests for a definitionArc ahead of the plain
        /// arcType check, because a definitionArc is also accepted by Arc's constructor.
        /// </summary>
        public DefinitionArc(TaxonomyXBRL taxonomy, definitionArc arc)
            : base(taxonomy, arc)
        {
            this.contextElementType = arc.contextElement;
            this.targetRole = arc.targetRole;
            this.closed = arc.closed;
            this.usable = arc.usable;
        }

        public contextElementType contextElementType { get; private set; }
        public string targetRole { get; private set; }
        public bool closed { get; private set; }
        public bool usable { get; private set; }
    }
}
