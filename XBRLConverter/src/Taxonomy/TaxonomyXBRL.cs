/*
 * Finds and indexes a taxonomy. LoadEP starts a recursive walk: LoadSchema reads concepts and
 * follows imports, includes and linkbaseRefs, while LoadLinkbase deserializes each extended link
 * and its children, wraps them as taxonomy elements and follows locators to schemas. Both loaders
 * go through ReadFile, which gathers namespace prefixes and records the file in _files so no file
 * is read twice. The dictionaries filled while loading back the public lookups, which hand out
 * fresh lists. Dimensions is cached at first read, so reading it before LoadEP finishes leaves it
 * with a partial taxonomy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using XBRLConverter.Taxonomy.Dimension;
using XBRLConverter.XML.www_w3_org_2001_XMLSchema;
using XBRLConverter.XML.xbrl_org_2008_generic;

namespace XBRLConverter.Taxonomy
{
    /// <summary>
    /// A loaded taxonomy: every schema and linkbase reached from the entry point, each a
    /// TaxonomyFile holding its concepts or its links, and the lookups over them. Hrefs keep the
    /// backslashes the elements build them with; only a file to open is given this system's
    /// separators.
    /// </summary>
    public class TaxonomyXBRL : ITaxonomyXBRL
    {
        private const string XsNamespace = "http://www.w3.org/2001/XMLSchema";
        private const string LinkNamespace = "http://www.xbrl.org/2003/linkbase";
        private const string XlinkNamespace = "http://www.w3.org/1999/xlink";
        private const string TableNamespace = "http://xbrl.org/2014/table";

        /// <summary>
        /// The classes linkbase elements are read into. Any other element is read by its xlink:type
        /// as a plain locator, arc, resource or extended link, or skipped when it has none.
        /// </summary>
        private static readonly Dictionary<XmlQualifiedName, Type> _elementTypes = new Dictionary<XmlQualifiedName, Type>()
        {
            { new XmlQualifiedName("loc", LinkNamespace), typeof(XML.www_w3_org_1999_xlink.locatorType) },
            { new XmlQualifiedName("label", LinkNamespace), typeof(XML.www_xbrl_org_2003_linkbase.label) },
            { new XmlQualifiedName("presentationArc", LinkNamespace), typeof(XML.www_xbrl_org_2003_linkbase.presentationArc) },
            { new XmlQualifiedName("definitionArc", LinkNamespace), typeof(XML.www_xbrl_org_2003_linkbase.definitionArc) },
            { new XmlQualifiedName("definitionLink", LinkNamespace), typeof(XML.www_xbrl_org_2003_linkbase.definitionLink) },
            { new XmlQualifiedName("label", "http://xbrl.org/2008/label"), typeof(XML.xbrl_org_2008_label.label) },
            { new XmlQualifiedName("parameter", "http://xbrl.org/2008/variable"), typeof(XML.xbrl_org_2008_variable.extendedParameter) },
            { new XmlQualifiedName("explicitDimension", "http://xbrl.org/2008/filter/dimension"), typeof(XML.xbrl_org_2008_filter_dimension.explicitDimension) },
            { new XmlQualifiedName("typedDimension", "http://xbrl.org/2008/filter/dimension"), typeof(XML.xbrl_org_2008_filter_dimension.typedDimension) },
            { new XmlQualifiedName("table", TableNamespace), typeof(XML.xbrl_org_2014_table.tabletype) },
            { new XmlQualifiedName("breakdown", TableNamespace), typeof(XML.xbrl_org_2014_table.breakdowntype) },
            { new XmlQualifiedName("ruleNode", TableNamespace), typeof(XML.xbrl_org_2014_table.RuleNodeType) },
            { new XmlQualifiedName("aspectNode", TableNamespace), typeof(XML.xbrl_org_2014_table.AspectNodeType) },
            { new XmlQualifiedName("conceptRelationshipNode", TableNamespace), typeof(XML.xbrl_org_2014_table.ConceptRelationshipNodeType) },
            { new XmlQualifiedName("dimensionRelationshipNode", TableNamespace), typeof(XML.xbrl_org_2014_table.dimensionRelationshipNodetype) },
            { new XmlQualifiedName("tableBreakdownArc", TableNamespace), typeof(XML.xbrl_org_2014_table.tableBreakdownArc) },
            { new XmlQualifiedName("aspectNodeFilterArc", TableNamespace), typeof(XML.xbrl_org_2014_table.AspectNodeFilterArc) },
        };

        /// <summary>
        /// The keys are values of xlink:type. A value not listed, or a missing attribute
        /// (GetAttribute gives an empty string), finds no entry, so GetElementType returns null.
        /// </summary>
        private static readonly Dictionary<string, Type> _xlinkTypes = new Dictionary<string, Type>()
        {
            { "extended", typeof(extendedType) },
            { "locator", typeof(XML.www_w3_org_1999_xlink.locatorType) },
            { "arc", typeof(XML.www_xbrl_org_2003_XLink.arcType) },
            { "resource", typeof(XML.www_xbrl_org_2003_XLink.resourceType) },
        };

        /// <summary>
        /// One serializer per class and element name; XmlSerializer builds an assembly for each one
        /// made with a root override.
        /// </summary>
        private static readonly Dictionary<Tuple<Type, string, string>, XmlSerializer> _serializers = new Dictionary<Tuple<Type, string, string>, XmlSerializer>();

        /// <summary>
        /// Keyed by the full path from GetFilePath, so it also serves as the visited set that ends
        /// import cycles.
        /// </summary>
        private Dictionary<string, TaxonomyFile> _files = new Dictionary<string, TaxonomyFile>();
        /// <summary>
        /// A later schema declaring the same qname replaces the earlier concept here, while
        /// _elementsByHref keeps both.
        /// </summary>
        private Dictionary<XmlQualifiedName, IConcept> _conceptsByQname = new Dictionary<XmlQualifiedName, IConcept>();
        /// <summary>
        /// A list per key because several concepts or resources may share an href.
        /// </summary>
        private Dictionary<string, List<IHrefElement>> _elementsByHref = new Dictionary<string, List<IHrefElement>>();
        /// <summary>
        /// Locators of all links together, keyed by HrefKey; GetLocatorByHref narrows them to one
        /// link afterwards.
        /// </summary>
        private Dictionary<string, List<Locator>> _locatorsByHref = new Dictionary<string, List<Locator>>();
        /// <summary>
        /// Keyed by link and xlink:from, so a label only matches arcs within its own extended link.
        /// </summary>
        private Dictionary<Tuple<Link, string>, List<Arc>> _arcsByFrom = new Dictionary<Tuple<Link, string>, List<Arc>>();
        private Dictionary<Tuple<Link, string>, List<ILabeledElement>> _elementsByLabel = new Dictionary<Tuple<Link, string>, List<ILabeledElement>>();
        private TaxonomyDimensions _dimensions = null;

        public TaxonomyXBRL()
        {
            Links = new List<Link>();
            LinksByRole = new Dictionary<string, List<Link>>();
            Parameters = new List<Parameter>();
            NamsepaceManager = new XmlNamespaceManager(new NameTable());
            XmlDocument instance = new XmlDocument();
            // The document element of a minimal instance that declares only the xbrli namespace
            // and holds no facts.
            instance.LoadXml("<xbrli:xbrl xmlns:xbrli=\"http://www.xbrl.org/2003/instance\"/>");
            EmptyInstanceDocument = instance.DocumentElement;
        }

        public XmlNode EmptyInstanceDocument { get; private set; }
        /// <summary>
        /// Null loads every linkbaseRef; otherwise only hrefs it returns true for are loaded.
        /// </summary>
        public FilterDelegate LinkbaseFilter { get; set; }
        /// <summary>
        /// Needs to be set before LoadEP whenever an href starts with "http", since GetFilePath
        /// calls it without a null check.
        /// </summary>
        public IAddressChanger AddressChanger { get; set; }
        public List<Link> Links { get; private set; }
        public Dictionary<string, List<Link>> LinksByRole { get; private set; }
        public List<Parameter> Parameters { get; private set; }

        /// <summary>
        /// Every prefix declared in the loaded documents; where two documents bind one prefix, the
        /// first binding stays.
        /// </summary>
        public XmlNamespaceManager NamsepaceManager { get; private set; }

        public TaxonomyDimensions Dimensions
        {
            get
            {
                // Built on first use, from the links loaded by then.
                if (_dimensions == null)
                    _dimensions = new TaxonomyDimensions(this);
                return _dimensions;
            }
        }

        /// <summary>
        /// Loads the entry-point schema, a local path or an http address, and everything it reaches
        /// through xs:import, xs:include, link:linkbaseRef and the locators of its linkbases. Each
        /// file is read once.
        /// </summary>
        public void LoadEP(string file)
        {
            LoadSchema(GetFilePath(file, null));
        }

        /// <summary>
        /// An http address goes through AddressChanger; any other href is taken relative to the
        /// folder of the file that holds it.
        /// </summary>
        private string GetFilePath(string href, string directory)
        {
            // Any href beginning with "http", https included, is mapped, and the directory is not
            // used for it.
            if (href.StartsWith("http"))
                href = AddressChanger.ChangeHttpAddressesToLocal(href);
            else if (directory != null)
                href = Path.Combine(directory, href);
            // Backslashes become this system's separator before normalizing, so one file reached
            // by different relative paths gets a single key. Example: "../core.xsd" in "/tax/ru"
            // gives "/tax/core.xsd".
            return Path.GetFullPath(href.Replace('\\', Path.DirectorySeparatorChar));
        }

        private XmlDocument ReadFile(string path, out TaxonomyFile file)
        {
            // Program catches this exception and prints its message.
            if (!File.Exists(path))
                throw new FileNotFoundException(String.Format("Не найден файл таксономии {0}", path), path);
            XmlDocument document = new XmlDocument();
            document.Load(path);

            // Each xmlns:prefix declaration on any element is merged in; a default declaration
            // (plain xmlns) has no "xmlns" prefix and is skipped.
            foreach (XmlElement element in document.GetElementsByTagName("*"))
            {
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    if (attribute.Prefix == "xmlns" && NamsepaceManager.LookupNamespace(attribute.LocalName) == null)
                        NamsepaceManager.AddNamespace(attribute.LocalName, attribute.Value);
                }
            }

            // TaxonomyFile drops the last segment of the directory it is given, so the file's own
            // path is passed.
            file = (TaxonomyFile)GenericElement.CreateTaxonomyElementFile(this, path, path);
            // Recording the path here, before any children are followed, is what stops recursion
            // when a schema is reached again; Add throws on a duplicate, so both loaders check
            // ContainsKey first.
            _files.Add(path, file);
            return document;
        }

        private void LoadSchema(string path)
        {
            if (_files.ContainsKey(path)) return;
            TaxonomyFile file;
            XmlDocument document = ReadFile(path, out file);
            XmlElement schema = document.DocumentElement;
            // GetAttribute returns an empty string when the schema has no targetNamespace.
            string targetNamespace = schema.GetAttribute("targetNamespace");

            // Only direct xs children of the root are read, so element declarations nested in
            // types never become concepts.
            foreach (XmlElement item in schema.ChildNodes.OfType<XmlElement>().Where(p => p.NamespaceURI == XsNamespace))
            {
                // An import without schemaLocation names only a namespace and loads nothing.
                if ((item.LocalName == "import" || item.LocalName == "include") && item.HasAttribute("schemaLocation"))
                {
                    LoadSchema(GetFilePath(item.GetAttribute("schemaLocation"), file.DirectoryName));
                }
                else if (item.LocalName == "annotation")
                {
                    // linkbaseRefs are looked for only under xs:annotation/xs:appinfo.
                    var linkbaseRefs = item.ChildNodes.OfType<XmlElement>().Where(p => p.LocalName == "appinfo" && p.NamespaceURI == XsNamespace)
                        .SelectMany(p => p.ChildNodes.OfType<XmlElement>()).Where(p => p.LocalName == "linkbaseRef" && p.NamespaceURI == LinkNamespace);
                    foreach (XmlElement linkbaseRef in linkbaseRefs)
                    {
                        string href = linkbaseRef.GetAttribute("href", XlinkNamespace);
                        if (LinkbaseFilter == null || LinkbaseFilter(href))
                            LoadLinkbase(GetFilePath(href, file.DirectoryName));
                    }
                }
                else if (item.LocalName == "element")
                {
                    // Registered by qname and by href; GetElementByHref finds it through HrefKey.
                    Concept concept = new Concept(targetNamespace, (topLevelElement)Deserialize(item, typeof(topLevelElement)), this, file);
                    _conceptsByQname[concept.Qname] = concept;
                    AddToList(_elementsByHref, concept.href, concept);
                }
            }
        }

        private void LoadLinkbase(string path)
        {
            if (_files.ContainsKey(path)) return;
            TaxonomyFile file;
            XmlDocument document = ReadFile(path, out file);

            // Only children whose type is extendedType or derives from it become links; a child
            // with no type gives null, which IsAssignableFrom rejects.
            foreach (XmlElement linkElement in document.DocumentElement.ChildNodes.OfType<XmlElement>().Where(p => typeof(extendedType).IsAssignableFrom(GetElementType(p))))
            {
                extendedType extended = (extendedType)Deserialize(linkElement, GetElementType(linkElement));
                // Items is replaced by the children read one at a time through GetElementType;
                // children with no type are dropped.
                extended.Items = linkElement.ChildNodes.OfType<XmlElement>().Where(p => GetElementType(p) != null)
                    .Select(p => Deserialize(p, GetElementType(p))).ToArray();

                // The link is made before its items, because each item is created with the link as
                // its parent.
                Link link = (Link)GenericElement.CreateTaxonomyElement(this, extended, file);
                Links.Add(link);
                // Links without a role are grouped under the empty string.
                AddToList(LinksByRole, link.role ?? string.Empty, link);

                foreach (object item in extended.Items)
                {
                    IElement element = GenericElement.CreateTaxonomyElement(this, item, link);
                    // The checks are independent, so one element may enter several indexes: an arc
                    // by its from, anything with an xlink:label by that label.
                    if (element is Arc arc)
                        AddToList(_arcsByFrom, Tuple.Create(link, arc.from), arc);
                    if (element is ILabeledElement labeled)
                        AddToList(_elementsByLabel, Tuple.Create(link, labeled.label), labeled);
                    if (element is Locator locator)
                    {
                        AddToList(_locatorsByHref, HrefKey(locator.href), locator);
                        // Discovery also reads the schema a locator points to; a linkbase is not followed.
                        string schema = locator.href.Split('#')[0];
                        if (schema.EndsWith(".xsd"))
                            LoadSchema(GetFilePath(schema, null));
                    }
                    else if (element is Resource resource && resource.id != null)
                        AddToList(_elementsByHref, resource.href, resource);
                    if (element is Parameter parameter)
                        Parameters.Add(parameter);
                }
            }
        }

        private static Type GetElementType(XmlElement element)
        {
            Type type;
            // The exact element name decides first; xlink:type is used only when the name is not
            // listed.
            if (_elementTypes.TryGetValue(new XmlQualifiedName(element.LocalName, element.NamespaceURI), out type))
                return type;
            _xlinkTypes.TryGetValue(element.GetAttribute("type", XlinkNamespace), out type);
            return type;
        }

        private static object Deserialize(XmlElement element, Type type)
        {
            // The element name is part of the key because each serializer is made for one root
            // name.
            var key = Tuple.Create(type, element.LocalName, element.NamespaceURI);
            XmlSerializer serializer;
            if (!_serializers.TryGetValue(key, out serializer))
            {
                // The root override lets the serializer accept this element's own name, whatever
                // root name the class declares.
                serializer = new XmlSerializer(type, new XmlRootAttribute(element.LocalName) { Namespace = element.NamespaceURI });
                _serializers.Add(key, serializer);
            }
            // The reader resolves QName values through the declarations of the whole document.
            using (XmlNodeReader reader = new XmlNodeReader(element))
            {
                return serializer.Deserialize(reader);
            }
        }

        private static void AddToList<TKey, TValue>(Dictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            List<TValue> list;
            // The list for a key is created at its first value.
            if (!dictionary.TryGetValue(key, out list))
            {
                list = new List<TValue>();
                dictionary.Add(key, list);
            }
            list.Add(value);
        }

        /// <summary>
        /// A new list each time, empty when nothing is found, so callers may change it.
        /// </summary>
        private static List<TValue> FindList<TKey, TValue>(Dictionary<TKey, List<TValue>> dictionary, TKey key)
        {
            List<TValue> list;
            return dictionary.TryGetValue(key, out list) ? new List<TValue>(list) : new List<TValue>();
        }

        public List<Tuple<T, Tuple<IElement, Link>>> FindElementsOfType<T>(List<Link> list)
        {
            var result = new List<Tuple<T, Tuple<IElement, Link>>>();
            foreach (Link link in list)
            {
                // Links are taken in the given order and each link's children in document order;
                // each match is paired with its wrapper element and link.
                foreach (IElement element in link.Children.OfType<IElement>().Where(p => p.ElementObject is T))
                    result.Add(Tuple.Create((T)element.ElementObject, Tuple.Create(element, link)));
            }
            return result;
        }

        public List<Arc> GetArcByStartLabel(Link genlink, string label)
        {
            // Only arcs of the same link match: an equal label in another link gives an empty
            // list.
            return FindList(_arcsByFrom, Tuple.Create(genlink, label));
        }

        public IConcept GetConceptByQname(XmlQualifiedName qname)
        {
            IConcept concept;
            // Null when no loaded schema declares the qname.
            _conceptsByQname.TryGetValue(qname, out concept);
            return concept;
        }

        /// <summary>
        /// The concepts and resources the href identifies, not the locators that point at them.
        /// </summary>
        public List<IHrefElement> GetElementByHref(string href)
        {
            return FindList(_elementsByHref, HrefKey(href));
        }

        /// <summary>
        /// The elements build their hrefs with backslashes, except a same-document typed domain
        /// reference or locator, which keeps the separators of the file's path.
        /// </summary>
        private static string HrefKey(string href)
        {
            // Example: "core/ru.xsd#a" becomes "core\\ru.xsd#a", so forward and back slashes find
            // the same entry.
            return href.Replace('/', '\\');
        }

        /// <summary>
        /// The elements of the link with that xlink:label, each locator replaced by what it points
        /// at.
        /// </summary>
        public List<IElement> GetElementByLabel(Link link, string label)
        {
            var result = new List<IElement>();
            foreach (ILabeledElement element in GetElementByLabelInsideLink(link, label))
            {
                Locator locator = element as Locator;
                // A locator whose href identifies no concept or resource adds nothing.
                if (locator != null)
                    result.AddRange(GetElementByHref(locator.href));
                else
                    result.Add(element);
            }
            return result;
        }

        public List<ILabeledElement> GetElementByLabelInsideLink(Link genlink, string label)
        {
            return FindList(_elementsByLabel, Tuple.Create(genlink, label));
        }

        public List<Locator> GetLocatorByHref(Link link, string href)
        {
            // Locators of other links are dropped by comparing their parent with link.
            return FindList(_locatorsByHref, HrefKey(href)).Where(p => p.Parent == link).ToList();
        }

        public List<Link> GetTaxonomyLinkByRole(string roleUri)
        {
            // An unknown role gives an empty list.
            return FindList(LinksByRole, roleUri);
        }

        public Parameter GetParameterByQname(XmlQualifiedName qname)
        {
            // A linear search; null when no parameter has that name.
            return Parameters.FirstOrDefault(p => p.Name == qname);
        }

        public List<string> GetConceptLabelByHref(string href, string lang = "ru", string role = "http://www.xbrl.org/2003/role/label")
        {
            // Concept labels are read from links of any role, unlike GetLabelByHref.
            return GetLabels(href, lang, role, null, "http://www.xbrl.org/2003/arcrole/concept-label");
        }

        public List<string> GetElementLabelByHref(string href, string lang = "ru", string role = "http://www.xbrl.org/2008/role/label")
        {
            return GetLabels(href, lang, role, null, "http://xbrl.org/arcrole/2008/element-label");
        }

        public List<string> GetLabelByHref(string href, string lang = "ru", string role = "http://www.xbrl.org/2008/role/label", string linkrole = "http://www.xbrl.org/2008/role/link", string arcrole = "http://xbrl.org/arcrole/2008/element-label")
        {
            return GetLabels(href, lang, role, linkrole, arcrole);
        }

        /// <summary>
        /// Texts of the labels of that language and role that arcs of arcrole lead to, from the
        /// locators of href or from the resource href identifies; a null linkrole takes links of
        /// every role.
        /// </summary>
        private List<string> GetLabels(string href, string lang, string role, string linkrole, string arcrole)
        {
            var result = new List<string>();
            // Concepts are reached through the locators that point at them, resources directly,
            // since a resource can be an arc's start within its own link.
            IEnumerable<ILabeledElement> starts = FindList(_locatorsByHref, HrefKey(href)).Cast<ILabeledElement>()
                .Concat(GetElementByHref(href).OfType<Resource>());
            foreach (ILabeledElement start in starts)
            {
                // A start whose parent is not a Link is skipped.
                Link link = start.Parent as Link;
                if (link == null || (linkrole != null && link.role != linkrole)) continue;
                foreach (Arc arc in GetArcByStartLabel(link, start.label).Where(p => p.arcrole == arcrole))
                {
                    foreach (Label label in GetElementByLabelInsideLink(link, arc.to).OfType<Label>())
                    {
                        // Language and role must both match exactly: with the defaults, an "en"
                        // label or one of another role is left out.
                        if (label.Lang == lang && label.role == role)
                            result.Add(label.Text);
                    }
                }
            }
            return result;
        }
    }
}
