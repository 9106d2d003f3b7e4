/*
 * Represents the concept aspect, which names a concept either by a fixed qualified name or by an
 * XPath expression string. Only the fixed-name form is resolved. Value wraps the qname text in one
 * text node, and Labels looks the concept up in the taxonomy and returns its Russian labels in the
 * standard label role. The expression form makes both Value and Labels throw
 * NotImplementedException.
 */
using System.Collections.Generic;
using System.Xml;
using XBRLConverter.XML;
using XBRLConverter.XML.xbrl_org_2008_formula;

namespace XBRLConverter.Taxonomy.Aspect
{
    public class AspectConcept : Aspect
    {
        public override string Name { get { return "concept"; } }
        public override XmlNode[] Value
        {
            get
            {
                // With neither a qname nor an expression set, Value is null.
                if (Qname != null)
                {
                    var result = new List<XmlNode>();
                    // The new XmlDocument only serves as a factory for the text node. The text is
                    // XmlQualifiedName.ToString, so name Assets in namespace urn:x gives
                    // "urn:x:Assets", and a qname without a namespace gives just the name.
                    XmlDocument doc = new XmlDocument();
                    XmlText tn = doc.CreateTextNode(Qname.ToString());
                    result.Add(tn);
                    return result.ToArray();
                }
                else
                {
                    if (QnameExpression != null)
                        throw new System.NotImplementedException("QnameExpression");
                    return null;
                }
            }
        }

        /// <summary>
        /// Описания концепта
        /// </summary>
        public override List<string> Labels
        {
            get
            {
                if (Qname != null)
                {
                    // The concept found by qname supplies the href under which labels are looked
                    // up, in language "ru" and the 2003 standard label role.
                    IConcept concept = Taxonomy.Taxonomy.GetConceptByQname(Qname);
                    List<string> result = Taxonomy.Taxonomy.GetConceptLabelByHref(concept.href, "ru", "http://www.xbrl.org/2003/role/label");
                    return result;
                }
                else
                {
                    if (QnameExpression != null)
                        throw new System.NotImplementedException("QnameExpression");
                    // Without a qname or an expression, the base's empty label list is returned.
                    return base.Labels;
                }
            }
        }

        /// <summary>
        /// qname
        /// </summary>
        public XmlQualifiedName Qname { get; private set; }
        /// <summary>
        /// xpath-выражение для qname
        /// </summary>
        public string QnameExpression { get; private set; }

        /// <summary>
        /// item is the raw choice value from the schema class. An XmlQualifiedName becomes Qname,
        /// and anything else is stored by its ToString as QnameExpression, so exactly one of the
        /// two is set.
        /// </summary>
        protected AspectConcept(IInformationProvider taxonomy, object item)
            : base(taxonomy)
        {
            XmlQualifiedName temp;
            if ((temp = item as XmlQualifiedName) != null)
            {
                Qname = temp;
            }
            else
            {
                QnameExpression = item.ToString();
            }
        }

        public static AspectConcept Create(IInformationProvider taxonomy, aspectsAbstractaspectConcept aspect)
        {
            return new AspectConcept(taxonomy, aspect.Item);
        }
    }
}
