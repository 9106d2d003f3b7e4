/*
 * Turns parsed variable-resource elements into table filters and gives them CheckAspect, the test
 * that aspect nodes run on each candidate open aspect.
 */
using System;

namespace XBRLConverter.Taxonomy.Filters
{
    public class Filter : Resource
    {
        protected Filter(TaxonomyXBRL taxonomy, XML.xbrl_org_2008_variable.resourcetype resource) :
            base(taxonomy, resource)
        { 

        }

        /// <summary>
        /// Picks the subclass by the resource's runtime type, either explicit or typed dimension;
        /// any other type throws NotImplementedException naming that type.
        /// </summary>
        internal static Filter CreateFilter(TaxonomyXBRL taxonomy, XML.xbrl_org_2008_variable.resourcetype resource)
        {
            if (resource is XML.xbrl_org_2008_filter_dimension.explicitDimension)
            {
                return new ExplicitDimensionFilter(taxonomy, (XML.xbrl_org_2008_filter_dimension.explicitDimension)resource);
            }
            else if (resource is XML.xbrl_org_2008_filter_dimension.typedDimension)
            {
                return new TypedDimensionFilter(taxonomy, (XML.xbrl_org_2008_filter_dimension.typedDimension)resource);
            }
            throw new NotImplementedException(String.Format("Не реализовано создание фильтра {0}", resource.GetType()));
        }

        /// <summary>
        /// The base test rejects every aspect; AspectNode pairs each filter with a complement flag
        /// that inverts the result.
        /// </summary>
        public virtual bool CheckAspect(Aspect.Aspect aspect)
        {
            return false;
        }

    }
}
