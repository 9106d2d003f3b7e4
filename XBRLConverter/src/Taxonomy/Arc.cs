/*
 * Wraps a parsed XLink arc as a tree node, copying its XLink and linkbase attributes into
 * read-only properties at construction so later lookups read plain values; subclasses add the
 * attributes of specific arc kinds.
 */
using System.Linq;
using XBRLConverter.XML.www_w3_org_1999_xlink;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;
using XBRLConverter.XML.www_xbrl_org_2003_XLink;

namespace XBRLConverter.Taxonomy
{
    public class Arc : GenericElement
    {
        public Arc(TaxonomyXBRL taxonomy, arcType arc)
            : base(taxonomy, arc)
        { 
            this.type = arc.type;
	        this.arcrole = arc.arcrole;
	        this.title= arc.title;
            this.show = arc.show;
            this.showSpecified = arc.showSpecified;
            this.actuate = arc.actuate;
            this.actuateSpecified =  arc.actuateSpecified;
            // from and to hold xlink labels, not element ids: ExplicitDimensionFilter follows an
            // arc by finding locators whose label equals from and elements whose label equals to.
            this.from =  arc.from;
            this.to =  arc.to;
            this.use = arc.use;
            this.order = arc.order;
            this.priority = arc.priority;
            this.arc = arc;
        }

        public typeType type { get; private set; }
        public string arcrole { get; private set; }
        public string title { get; private set; }
        public showType show { get; private set; }
        public bool showSpecified { get; private set; }
        public actuateType actuate { get; private set; }
        public bool actuateSpecified { get; private set; }
        public string from { get; private set; }
        public string to { get; private set; }
        public useEnum use { get; private set; }
        public decimal order { get; private set; }
        public int priority { get; private set; }

        /// <summary>
        /// Keeps the parsed arc object itself for attributes not copied above.
        /// </summary>
        public arcType arc { get; private set; }
    }
}
