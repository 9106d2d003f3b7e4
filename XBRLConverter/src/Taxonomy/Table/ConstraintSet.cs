using System.Collections.Generic;
using XBRLConverter.XML.xbrl_org_2014_table_model;

namespace XBRLConverter.Taxonomy.Table
{
    /// <summary>
    /// Constraints of a node that share one tag; the untagged set has a null tag.
    /// </summary>
    public class ConstraintSet
    {
        private string _tag;
        private List<constrainttype> _constraints = new List<constrainttype>();

        public ConstraintSet(string tag)
        {
            _tag = tag;
        }

        public List<constrainttype> Constraints
        {
            get
            {
                return _constraints;
            }
        }

        public void AddConstraint(Aspect.Aspect aspect)
        {
            _constraints.Add(new constrainttype() { aspect = aspect.Name, value = new valuetype() { Any = aspect.Value }, tag = _tag });
        }
    }
}
