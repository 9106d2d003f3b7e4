/*
 * Builds an in-memory view of one XBRL extended link element. The constructor records the
 * element's name, xml:lang and role, then scans the element's direct children three times: first
 * for locators, then for resources, then for arcs. Locators and resources are indexed both by
 * position and by the hash code of their label. Each arc is then wired to its endpoints by looking
 * up its from and to labels in those indexes, so the read order matters.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using log4net;
using System;
using ZALRELIN.Tapioca.Utilities;

namespace ZALRELIN.Tapioca.Linkbase
{
    /// <summary>
    /// All XBRL document links are grouped into extended
    /// links which provide many-to-many relationships between all resources, locators, and arcs.
    /// </summary>

    public class ExtendedLink
    {
        private Dictionary<string, List<Arc>> dictionary_arcs;

        private Dictionary<string, List<Resource>> dictionary_resource;

        private string lang;

        //name elements
        public string NamespaceUri { get; set; }
        public string LocalName { get; set; }

        public Uri ExtendedLinkRole { get; set; }

        public string Lang
        {
            get { return lang; }
            set { lang = value; }
        }


        /// <summary>
        /// Filled by ReadLocators. Each locator is added both by position and by label hash, which
        /// is how GetLocator finds arc endpoints.
        /// </summary>
        public IndexedList<Locator> Locators { get; set; }

        public IndexedList<Resource> Resources { get; set; }

        public List<Arc> Arcs { get; set; }

        public XElement XbrlDocument { get; private set; }

        XbrlDocument parentDocument;

        public XbrlDocument ParentDocument
        {
            get { return parentDocument; }
            set { parentDocument = value; }
        }

        public Dictionary<string, List<Arc>> DictArcs { get { return dictionary_arcs; } }

        public Dictionary<string, List<Resource>> DictResource { get { return dictionary_resource; } }


        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// xbrlRootElement is stored as XbrlDocument. document must not be null when the link holds
        /// label elements, because ReadResources passes its Dts to each Label.
        /// </summary>
        internal ExtendedLink(XElement extendedLinkElement, XElement xbrlRootElement, XbrlDocument document)
        {
            log.Debug("Creating ExtendedLink: " + extendedLinkElement.Name.LocalName);
            dictionary_arcs = new Dictionary<string, List<Arc>>();
            dictionary_resource = new Dictionary<string, List<Resource>>();

            parentDocument = document;
            XbrlDocument = xbrlRootElement;

            LocalName = extendedLinkElement.Name.LocalName;
            NamespaceUri = extendedLinkElement.Name.NamespaceName;

            XNamespace xlink = extendedLinkElement.GetNamespaceOfPrefix("xlink");
            string roleExtendedLinkAttr = extendedLinkElement.GetAttributeValue("role");
            
            XNamespace xml = extendedLinkElement.GetNamespaceOfPrefix("xml");
            // A missing xml:lang attribute gives an empty string rather than null.
            lang = (string)extendedLinkElement.Attribute(xml + "lang") ?? string.Empty;
            // If the role attribute is missing or is not an absolute URI, the Uri constructor
            // throws. The error is logged and ExtendedLinkRole stays null, so construction still
            // completes.
            try
            {
                ExtendedLinkRole = new Uri(roleExtendedLinkAttr);
            }
            catch (Exception ex)
            {
                log.Error("Validation error on Uri:", ex);
            }

            Locators = new IndexedList<Locator>();
            Arcs = new List<Arc>();
            Resources = new IndexedList<Resource>();

            // Arcs must be read last, because ResolveLocators looks up each arc's labels among the
            // locators and resources gathered by the two calls before it.
            ReadLocators(extendedLinkElement); 
            ReadResources(extendedLinkElement);
            ReadArcs(extendedLinkElement);            
        }

        private void ReadLocators(XElement extendedLinkElement)
        {
            IEnumerable<XElement> nodeChildren = extendedLinkElement.Elements();
            foreach (XElement current in nodeChildren)
            {
                if (current.Name.LocalName.Equals("loc"))
                {
                    Locator currentLocator = new Locator(current);
                    Locators.Add(currentLocator);
                    Locators.AddByName(currentLocator);

                }
            }
        }

        /// <summary>
        /// Each direct child named label, reference or footnote becomes the matching subclass. Any
        /// other child becomes a plain Resource only when its xlink:type is "resource". Every
        /// resource is keyed by its xlink:label, or an empty string if that is absent.
        /// </summary>
        private void ReadResources(XElement extentedLinkNode)
        {
            string labelText = null;
            XNamespace xlink = "http://www.w3.org/1999/xlink";
            Resource currentResource = null;

            IEnumerable<XElement> elements = extentedLinkNode.Elements();
            foreach (XElement el in elements)
            {
                if (el.Name.LocalName.Equals("label"))
                {
                    labelText = (string)el.Attribute(xlink + "label") ?? string.Empty;
                    currentResource = new Label(el, labelText, "" , this, parentDocument.Dts);
                }
                else if (el.Name.LocalName.Equals("reference"))
                {
                    labelText = (string)el.Attribute(xlink + "label") ?? string.Empty;
                    currentResource = new Reference(el, labelText, "", this);
                }
                else if (el.Name.LocalName.Equals("footnote"))
                {
                    labelText = (string)el.Attribute(xlink + "label") ?? string.Empty;
                    currentResource = new Footnote(el, labelText, "", this);
                }
                else
                {
                    XAttribute attribute = el.Attribute(xlink + "type");
                    if ((null != attribute) && attribute.Value.Equals("resource"))
                    {
                        labelText = (string)el.Attribute(xlink + "label") ?? string.Empty;
                        currentResource = new Resource(el, labelText, "", this);
                    }
                }

                // Resetting to null after adding stops a later child that matches no branch from
                // adding the previous resource again.
                if (null != currentResource)
                {
                    Resources.Add(currentResource);
                    Resources.AddByName(currentResource);
                    currentResource = null;
                }
            }
            return;
        }
       
        /// <summary>
        /// A child counts as an arc only when its xlink:type is exactly "arc". A missing type
        /// becomes an empty string and is skipped.
        /// </summary>
        private void ReadArcs(XElement extendedLinkElement)
        {
            IEnumerable<XElement> nodeChildren = extendedLinkElement.Elements();
            foreach (XElement current in nodeChildren)
            {
                XNamespace xlink = "http://www.w3.org/1999/xlink";
                if (((string)current.Attribute(xlink + "type") ?? string.Empty).Equals("arc"))
                {
                    Arc currentArc = new Arc(current, this);
                    Arcs.Add(currentArc);
                    ResolveLocators(currentArc);
                }
                
            }
        }

        /// <summary>
        /// An arc's to side may name either a locator or a resource, so both are looked up, and
        /// whichever does not match stays null. Each side also stays null when its label is not
        /// found in this link.
        /// </summary>
        private void ResolveLocators(Arc currentArc)
        {
            currentArc.FromLocator = GetLocator(currentArc.FromId);
            currentArc.ToLocator = GetLocator(currentArc.ToId);
            currentArc.ToResource = GetResource(currentArc.ToId);
        }

        /// <summary>
        /// Takes the item stored under the label's hash code, then confirms with an ordinal
        /// comparison that it carries exactly this label. If either step fails the result is null.
        /// GetLocator below works the same way on locators.
        /// </summary>
        private Resource GetResource(string locatorLabel)
        {
            int hashCode = locatorLabel.GetHashCode();
            if (Resources.ContainsKeyByName(hashCode))
            {
                Resource r = Resources.GetItemByName(hashCode);
                if (string.Equals(locatorLabel, r.Label, StringComparison.Ordinal))
                {
                    return r;
                }
            }
            return null;
        }

        private Locator GetLocator(string label)
        {
            int hashCode = label.GetHashCode();
            if(Locators.ContainsKeyByName(hashCode))
            {
                Locator loc = Locators.GetItemByName(hashCode);
                if (string.Equals(label, loc.Label, StringComparison.Ordinal))
                {
                    return loc;
                }
            }

            return null;
        }
    }
}
