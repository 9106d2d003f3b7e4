/*
 * Builds the in-memory form of an XBRL arcroleType declaration from its schema element. It reads
 * the arcroleURI, id and cyclesAllowed attributes and the definition text. Each usedOn QName
 * becomes a namespace-qualified XName, with the prefix resolved first through the schema's
 * namespace table and then through the element's own in-scope declarations. If the URI fails to
 * parse, an error is logged, ArcRoleUri and RoleType stay null, and the rest of construction still
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Linq;
using ZALRELIN.Tapioca.Utilities;
using ZALRELIN.Tapioca.Linkbase;
using System.Reflection;

namespace ZALRELIN.Tapioca.Taxonomy
{
    public class ArcRoleType
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set from Arc.GetArcRole using the absolute URI; it stays null when the URI constructor
        /// or the lookup throws.
        /// </summary>
        private ArcRole roleType;

        /// <summary>
        /// Holds the raw attribute text and is never parsed into a boolean or enum here.
        /// </summary>
        public string CyclesAllowed { get; private set; }
        public XmlSchema Schema { get; private set; }
        public Uri ArcRoleUri { get; private set; }
        public string Id { get; private set; }
        public string Definition { get; private set; }
        /// <summary>
        /// Holds one entry per usedOn child whose QName could be turned into an XName; a child that
        /// fails conversion is dropped without a log entry.
        /// </summary>
        public List<XName> UsedOnReferences { get; private set; }
        public ArcRole RoleType
        {
            get
            {
                return this.roleType;
            }
        }

        /// <summary>
        /// Creates an instance of ArcRoleType
        /// </summary>
        /// <param name="arcRoleTypeNode">Reference to the xsd arc role type element</param>
        internal ArcRoleType(XmlSchema containingXbrlSchema, XmlNode arcRoleTypeNode)
        {
            this.Schema = containingXbrlSchema;
            this.UsedOnReferences = new List<XName>();

            // The URI parse and the role lookup share one try, so the lookup is skipped when the
            // Uri constructor throws, for example on a relative or empty value.
            try
            {
                this.ArcRoleUri = new Uri(XmlUtilities.GetAttributeValue(arcRoleTypeNode, "arcroleURI"));
                this.roleType = Arc.GetArcRole(ArcRoleUri.AbsoluteUri);
            }
            catch (Exception ex)
            {
                log.Error("Validation error on schema:", ex);
            }

            this.Id = XmlUtilities.GetAttributeValue(arcRoleTypeNode, "id");
            this.CyclesAllowed = XmlUtilities.GetAttributeValue(arcRoleTypeNode, "cyclesAllowed");
            log.Debug("Creating ArcRoleType: " + this.ArcRoleUri + "-" + this.Id + " CyclesAllowed:" + this.CyclesAllowed);

            foreach (XmlNode childNode in arcRoleTypeNode.ChildNodes)
            {
                // Each definition child overwrites the last, so only the final one is kept.
                if (childNode.LocalName.Equals("definition"))
                {
                    Definition = childNode.InnerText;
                }
                if (childNode.LocalName.Equals("usedOn"))
                {
                    // get the declared namespace of the prefix
                    string valueQN = childNode.InnerText;
                    string prefix = GetPrefix(valueQN);
                    string ns = "";
                    // Resolves the prefix from the schema's namespace table first. For example,
                    // "xbrli:item" gives the prefix "xbrli", and a matching schema entry supplies
                    // its namespace.
                    foreach (XmlQualifiedName attribute in containingXbrlSchema.Namespaces.ToArray())
                    {
                        if (attribute.Name.Equals(prefix))
                        {
                            ns = attribute.Namespace;
                            break;
                        }
                    }
                    // Falls back to the declarations in scope on the usedOn node itself when the
                    // schema table has no match; an empty prefix asks for the default namespace.
                    if (ns.Equals(""))
                    {
                        ns = childNode.GetNamespaceOfPrefix(prefix);
                    }

                    // create an XNamespace and construct an XName
                    XNamespace xNamespace = (XNamespace)ns;
                    // Building the XName throws when the local name is not a valid NCName, such as
                    // an empty one; that usedOn entry is then skipped.
                    try
                    {
                        XName rtUsedOnXName = xNamespace + GetLocalName(valueQN);
                        this.UsedOnReferences.Add(rtUsedOnXName);
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Takes the text after the first colon, trimmed: "xbrli:item" gives "item" and "a:b:c"
        /// gives "b". Without a colon, the whole trimmed value is returned.
        /// </summary>
        private String GetLocalName(string valueQN)
        {
            String[] valueQNArray = valueQN.Split(':');
            if (valueQNArray.Count() > 1)
            {
                return valueQNArray[1].Trim();
            }
            else
            {
                return valueQNArray[0].Trim();
            }
        }
        /// <summary>
        /// Returns the part before the first colon, untrimmed: "xbrli:item" gives "xbrli". Without
        /// a colon it returns "", so the lookup targets the default namespace.
        /// </summary>
        private String GetPrefix(string valueQN)
        {
            String[] valueQNArray = valueQN.Split(':');
            if (valueQNArray.Count() > 1)
            {
                return valueQNArray[0];
            }
            else
            {
                return "";
            }
        }
    }
}
