/*
 * Wraps an XLink locator. Arcs' from and to refer to its label, and href resolves the target to an
 * absolute local path plus fragment. That is the same form Concept.href produces, so a concept's
 * href can be used to look up the locators pointing at it. Instances come only from the static
 * CreateTaxonomyElement, since the constructor is protected.
 */
using System;
using XBRLConverter.XML.www_w3_org_1999_xlink;
using XBRLConverter.Taxonomy;
using XBRLConverter.XML.xbrl_org_2008_generic;
using System.IO;

namespace XBRLConverter.Taxonomy
{
    public class Locator : GenericElement, ILabeledElement, IHrefElement
    {
        private string _href = null;
        private string _hrefFromLink = null;
        protected Locator(TaxonomyXBRL taxonomy, locatorType locator)
            : base(taxonomy, locator)
        {
            type = locator.type;
            _hrefFromLink = locator.href;
            role = locator.role;
            title = locator.title1;
            label = locator.label;
        }

        public static IElement CreateTaxonomyElement(TaxonomyXBRL taxonomy, locatorType locator)
        {
            return new Locator(taxonomy, locator);
            
        }

        public typeType type { get; private set; }
        public string href
        {
            get {
                if (_href == null)
                {
                    // Expects the form path#id. An empty path refers to the locator's own file.
                    // Otherwise the path is resolved relative to that file's directory after http
                    // addresses are mapped to local ones, e.g. ../b.xsd#x in C:\tx\sub\lab.xml
                    // gives C:\tx\b.xsd#x.
                    var hrefArray = _hrefFromLink.Split(new char[] { '#' });
                    var parentTaxonomyFile = GetParentOfType<TaxonomyFile>();
                    if (hrefArray[0] == string.Empty || hrefArray[0] == null)
                    {
                        _href = parentTaxonomyFile.FullName + "#" + hrefArray[1];
                    }
                    else
                    {
                        var currentDir = System.Environment.CurrentDirectory;
                        try
                        {
                            // The working directory is swapped only around the mapping and
                            // GetFullPath, and finally restores it even when either throws.
                            System.Environment.CurrentDirectory = parentTaxonomyFile.DirectoryName;
                            var correctXsdPath = Taxonomy.AddressChanger.ChangeHttpAddressesToLocal(hrefArray[0]);
                            _href = Path.GetFullPath(correctXsdPath) + "#" + hrefArray[1];
                            _href = _href.Replace('/', '\\');
                        }
                        finally
                        {
                            System.Environment.CurrentDirectory = currentDir;
                        }
                    }
                }
                return _href;
            }
        }
        public string role { get; private set; }
        public string title { get; private set; }
        public string label { get; private set; }
    }
}
