/*
 * Models an explicit dimension aspect, where either the dimension is omitted or its member is
 * given by a QnameModel holding a fixed qname or an XPath expression. Value yields the member
 * qname as a single text node, gives null when omitted or unset, and throws for a non-empty
 * expression. Labels starts from the dimension's own labels and appends the member's first label
 * to each when a member qname is present. Instances come either from a parsed explicitDimension
 * through Create or from the public constructor with separate arguments.
 */
using System.Collections.Generic;
using System.Xml;
using XBRLConverter.XML;
using XBRLConverter.XML.xbrl_org_2008_formula;

namespace XBRLConverter.Taxonomy.Aspect
{
    public class AspectExplicitDimension : AspectDimension
    {
        /// <summary>
        /// Не описывать ничего
        /// </summary>
        public bool Omit { get; private set; }
        /// <summary>
        /// Модель, описдающая Qname
        /// </summary>
        public QnameModel QnameModel { get; private set; }

        public override XmlNode[] Value
        {
            get
            {
                // Omit is tested first because in the omitted case QnameModel is never assigned
                // and stays null.
                if (Omit)
                    return null;
                else if (QnameModel.Qname != null)
                {
                    XmlDocument doc = new XmlDocument();
                    XmlText tn = doc.CreateTextNode(QnameModel.Qname.ToString());
                    return new XmlNode[] { tn };
                }
                else if (QnameModel.QnameExpression != null && !QnameModel.QnameExpression.Equals(string.Empty))
                {
                    throw new System.NotImplementedException("SMAspectExplicitDimension QnameExpression");
                }
                return null;
            }
        }

        public override List<string> Labels
        {
            get
            {
                if (Dimension != null)
                {
                    IConcept concept = Taxonomy.Taxonomy.GetConceptByQname(Dimension);
                    // These are the labels of the dimension concept itself; they are returned as
                    // they are when Omit is set.
                    List<string> concepts = Taxonomy.Taxonomy.GetConceptLabelByHref(concept.href, "ru", "http://www.xbrl.org/2003/role/label");
                    if (!Omit)
                    {
                        var result = new List<string>();
                        if (QnameModel.Qname != null && !QnameModel.Qname.Equals(string.Empty))
                        {
                            IConcept concept2 = Taxonomy.Taxonomy.GetConceptByQname(QnameModel.Qname);
                            List<string> concepts2 = Taxonomy.Taxonomy.GetConceptLabelByHref(concept2.href, "ru", "http://www.xbrl.org/2003/role/label");
                            // Each dimension label is paired with only the member's first label.
                            // For example, dimension labels [Region] and member labels [North, N]
                            // give [Region - North]. With no member labels, the dimension labels
                            // come back unchanged.
                            if (concepts2.Count > 0)
                            {
                                foreach (var item in concepts)
                                {
                                    result.Add(string.Format("{0} - {1}", item, concepts2[0]));
                                }
                                concepts = result;
                            }
                        }
                    }
                    return concepts;
                }
                else
                    return base.Labels;
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="aspect"></param>
        protected AspectExplicitDimension(IInformationProvider taxonomy, explicitDimension aspect)
            : base(taxonomy, aspect)
        {
            // If Item is neither an omit marker nor a qnamemodel, Omit stays false and QnameModel
            // stays null.
            if (aspect.Item is explicitDimensionOmit)
            {
                Omit = true;
            }
            else if (aspect.Item is qnamemodel)
            {
                QnameModel = new QnameModel((qnamemodel)aspect.Item);
            }
        }
        /// <summary>
        /// Другой конструктор
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="omit"></param>
        /// <param name="qname"></param>
        /// <param name="xpathExpression"></param>
        public AspectExplicitDimension(IInformationProvider taxonomy, XmlQualifiedName dimension, bool omit, XmlQualifiedName qname, string xpathExpression)
            : base(taxonomy, dimension)
        {
            Omit = omit;
            // When omit is true, qname and xpathExpression are ignored and QnameModel is left
            // null.
            if (!omit)
            {
                QnameModel = new QnameModel(qname, xpathExpression);
            }
        }

        public static AspectExplicitDimension Create(IInformationProvider taxonomy, explicitDimension aspect)
        {
            return new AspectExplicitDimension(taxonomy, aspect);
        }
    }
}
