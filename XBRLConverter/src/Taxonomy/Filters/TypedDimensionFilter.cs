using System.Collections.Generic;
using XBRLConverter.Expression;
using XBRLConverter.XML.xbrl_org_2008_variable;
using XBRLConverter.XML.xbrl_org_2008_filter_dimension;

namespace XBRLConverter.Taxonomy.Filters
{
    internal class TypedDimensionFilter : DimensionFilter
    {
        public string Test { get; set; }
        internal TypedDimensionFilter(TaxonomyXBRL taxonomy, XBRLConverter.XML.xbrl_org_2008_filter_dimension.typedDimension resource)
            : base(taxonomy, resource, resource.dimension)
        {
            Test = resource.test;
        }


        /// <summary>
        /// The aspect must be a typed dimension with the same QName whose value element passes Test,
        /// when there is one. A Dimension given only as an expression never matches.
        /// </summary>
        public override bool CheckAspect(Aspect.Aspect aspect)
        {
            if (aspect as Aspect.AspectTypedDimension != null)
            {
                var typedDimensionAspect = aspect as Aspect.AspectTypedDimension;
                if (typedDimensionAspect.Dimension == Dimension.Qname)
                {
                    if (string.IsNullOrEmpty(Test))
                        return true;
                    IExpressionFactory factory = XPath2ExpressionFactory.Instance;
                    factory.Namespaces = Taxonomy.NamsepaceManager;
                    return factory.GetExpression(Test).EvaluateExpression<bool>(XPath2ExpressionContextFactory.Instance.GetExpressionContext(typedDimensionAspect.XmlElementValue), new List<IExpressionVariable>());
                }
            }
            return false;
        }


    }
}
