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
        /// This only checks that the aspect is a typed dimension with the same QName. Test is not
        /// evaluated, and a Dimension given only as an expression never matches.
        /// </summary>
        public override bool CheckAspect(Aspect.Aspect aspect)
        {
            if (aspect as Aspect.AspectTypedDimension != null)
            {
                var typedDimensionAspect = aspect as Aspect.AspectTypedDimension;
                if (typedDimensionAspect.Dimension == Dimension.Qname)
                {
                    
                    return true;
                }
            }
            return false;
        }


    }
}
