/*
 * Lookup contract over a loaded taxonomy. It exposes links, links grouped by role, parameters, and
 * queries returning lists: locators by href within a link, arcs by start label, elements by href
 * or by label in a link, plus concept, parameter and label lookups. The dimension code chains
 * these: a concept's href gives its locators in a link, a locator's label gives its outgoing arcs,
 * and an arc's to label gives the target element. Dimensions exposes the TaxonomyDimensions model.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using XBRLConverter.Taxonomy.Dimension;
using XBRLConverter.Taxonomy.Filters;

namespace XBRLConverter.Taxonomy
{
    public interface ITaxonomyXBRL
    {
        XmlNode EmptyInstanceDocument { get; }
        void LoadEP(string file);
        FilterDelegate LinkbaseFilter { get; set; }
        List<Tuple<T, Tuple<IElement, Link>>> FindElementsOfType<T>(List<Link> list);
        List<Arc> GetArcByStartLabel(Link genlink, string label);
        IConcept GetConceptByQname(XmlQualifiedName qname);
        List<string> GetConceptLabelByHref(string href, string lang = "ru", string role = "http://www.xbrl.org/2003/role/label");
        List<IHrefElement> GetElementByHref(string href);
        List<IElement> GetElementByLabel(Link link, string label);
        List<ILabeledElement> GetElementByLabelInsideLink(Link genlink, string label);
        List<string> GetElementLabelByHref(string href, string lang = "ru", string role = "http://www.xbrl.org/2008/role/label");
        List<string> GetLabelByHref(string href, string lang = "ru", string role = "http://www.xbrl.org/2008/role/label", string linkrole = "http://www.xbrl.org/2008/role/link", string arcrole = "http://xbrl.org/arcrole/2008/element-label");
        List<Locator> GetLocatorByHref(Link link, string href);
        Parameter GetParameterByQname(XmlQualifiedName qname);
        List<Link> GetTaxonomyLinkByRole(string roleUri);
        List<Link> Links { get; }
        Dictionary<string, List<Link>> LinksByRole { get; }
        IAddressChanger AddressChanger { get; set; }
        XmlNamespaceManager NamsepaceManager { get; }
        List<Parameter> Parameters { get; }
        TaxonomyDimensions Dimensions { get; }
    }
}
