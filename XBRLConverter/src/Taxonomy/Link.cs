/*
 * Wraps a parsed extended link, copying its XLink type, role and title and its raw child item
 * array at construction.
 */
using XBRLConverter.XML.www_w3_org_1999_xlink;
using XBRLConverter.XML.xbrl_org_2008_generic;

namespace XBRLConverter.Taxonomy
{
    public class Link : GenericElement
    {
        public Link(TaxonomyXBRL taxonomy, extendedType plink)
            : base(taxonomy, plink)
        {
            this.Items = plink.Items;
            this.type = plink.type;
            this.role = plink.role;
            this.title = plink.title;
            
            this.link = plink;
        }

        public object[] Items { get; private set; }
        public typeType type { get; private set; }
        public string role { get; private set; }
        public string title { get; private set; }
        /// <summary>
        /// The parsed link object itself, for anything not copied above.
        /// </summary>
        public extendedType link { get; private set; }
    }
}
