/*
 * Holds the parsed dimension-filter models. DimensionModel names a dimension by QName or by an
 * expression. MemberModel names a member by QName, expression or variable, with an optional link
 * role, arc role and axis. DimensionFilter is the shared base that turns a filter's dimension
 * element into a DimensionModel. Each model constructor takes the first available form and throws
 * ArgumentNullException when none is present.
 */
using System;
using XBRLConverter.XML.xbrl_org_2008_filter_dimension;
using XBRLConverter.XML.xbrl_org_2008_variable;

namespace XBRLConverter.Taxonomy.Filters
{
    public class DimensionModel
    {
        public System.Xml.XmlQualifiedName Qname { get; private set; }
        public string QnameExpression { get; private set; }

        public DimensionModel(XBRLConverter.XML.xbrl_org_2008_filter_dimension.dimensionmodel model)
        {
            // A parsed QName item becomes Qname; any other non-null item is kept in string form as
            // an expression.
            if (model.Item as System.Xml.XmlQualifiedName != null)
            {
                Qname = model.Item as System.Xml.XmlQualifiedName;
            }
            else if (model.Item != null)
            {
                QnameExpression = model.Item.ToString();
            }
            else
                throw new ArgumentNullException();
        }
        public DimensionModel(System.Xml.XmlQualifiedName qname, string qnameExpression, string variable)
        {
            // qname takes precedence over qnameExpression; an empty expression counts as missing.
            if (qname != null)
            {
                Qname = qname;
            }
            else if (qnameExpression != null && qnameExpression != string.Empty)
            {
                QnameExpression = qnameExpression;
            }
            else
                throw new ArgumentNullException();
        }
    }
    public class MemberModel
    {

        public System.Xml.XmlQualifiedName Qname { get; private set; }
        public string QnameExpression { get; private set; }
        public string Variable { get; private set; }
        public string Linkrole { get; private set; }
        public string ArcRole { get; private set; }
        public MemberModelAxis Axis { get; private set; }

        public MemberModel(XBRLConverter.XML.xbrl_org_2008_filter_dimension.membermodel model)
        {
            Linkrole = model.linkrole;
            ArcRole = model.arcrole;
            // The cast maps by numeric value from the parsed axis enum to MemberModelAxis.
            Axis = (MemberModelAxis)model.axis;
          
            // A qname choice whose item is not an XmlQualifiedName falls through the later
            // branches and ends in the exception.
            if (model.ItemElementName == ItemChoiceType.qname && (model.Item as System.Xml.XmlQualifiedName) != null)
            {
                Qname = model.Item as System.Xml.XmlQualifiedName;
            }
            else if (model.ItemElementName == ItemChoiceType.qnameExpression)
            {
                QnameExpression = model.Item.ToString();
            }
            else if (model.ItemElementName == ItemChoiceType.variable)
            {
                Variable = model.Item.ToString();
            }
            else
                throw new ArgumentNullException();
        }
        /// <summary>
        /// Same precedence as DimensionModel: qname, then a non-empty expression, then a non-empty
        /// variable name; link role, arc role and axis stay at their defaults.
        /// </summary>
        public MemberModel(System.Xml.XmlQualifiedName qname, string qnameExpression, string variable)
        {
            if (qname != null)
            {
                Qname = qname;
            }
            else if (qnameExpression != null && qnameExpression != string.Empty)
            {
                QnameExpression = qnameExpression;
            }
            else if(variable != null && variable != string.Empty)
            {
                Variable = variable;
            }
            else
                throw new ArgumentNullException();
        }
    }
    internal class DimensionFilter : Filter
    {
        public DimensionModel Dimension { get; set; }

        /// <summary>
        /// Protected, so only subclasses construct it, passing the dimension element of their own
        /// parsed filter.
        /// </summary>
        protected DimensionFilter(TaxonomyXBRL taxonomy, resourcetype resource, XBRLConverter.XML.xbrl_org_2008_filter_dimension.dimensionmodel dimension)
            : base(taxonomy, resource)
        {
            Dimension = new DimensionModel(dimension);
        }
    }
}
