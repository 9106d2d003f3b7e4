/*
 * Wraps an XLink resource, copying id, role, title and label at construction. Arcs' to attribute
 * refers to its label, and href is built lazily from the enclosing TaxonomyFile and id. Label and
 * Parameter build on it.
 */
using System;
using XBRLConverter.XML.www_w3_org_1999_xlink;
using XBRLConverter.XML.xbrl_org_2008_label;
using XBRLConverter.XML.xbrl_org_2008_generic;
using XBRLConverter.XML.xbrl_org_2008_variable;
using XBRLConverter.XML.www_xbrl_org_2003_XLink;

namespace XBRLConverter.Taxonomy
{
    public class Resource : GenericElement, ILabeledElement, IIdElement, IHrefElement
    {
        private string _href = null;

        public Resource(TaxonomyXBRL taxonomy, resourceType resource)
            : base(taxonomy, resource)
        {
            this.id= resource.id;
            this.type = resource.type;
            this.role = resource.role;
            this.title = resource.title;
            this.label = resource.label;
        }

        public string id { get; private set; }
        public typeType type { get; private set; }
        public string role { get; private set; }
        public string title { get; private set; }
        public string label { get; private set; }
        public string href
        {
            get
            {
                if (_href == null)
                {
                    var parentTaxonomyFile = GetParentOfType<TaxonomyFile>();
                    // Computed once on first read and needs a TaxonomyFile ancestor by then, e.g.
                    // id r1 in C:\tx\lab.xml gives C:\tx\lab.xml#r1, with forward slashes turned
                    // into backslashes.
                    _href = parentTaxonomyFile.FullName + "#" + id;
                    _href = _href.Replace('/', '\\');
                }
                return _href;
            }
        }
    }
}
