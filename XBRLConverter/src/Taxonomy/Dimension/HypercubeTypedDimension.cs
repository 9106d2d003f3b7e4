/*
 * Models a typed dimension of a hypercube. It reads no domain from the taxonomy. AddMember stores
 * each member in a list and in a dictionary keyed by Name, and Dictionary.Add throws on a repeated
 * name. CheckMember ignores those collections: it accepts any typed member whose DimensionQname
 * equals this dimension's Qname.
 */
using System;
using System.Collections.Generic;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;

namespace XBRLConverter.Taxonomy.Dimension
{
    public class HypercubeTypedDimension : HypercubeDimension
    {
        private List<DimensionMember> _members = null;
        public List<DimensionMember> Members
        {
            get
            {
                if (_members == null)
                    _members = new List<DimensionMember>();
                return _members;
            }
        }

        private Dictionary<string, DimensionMember> _effectiveMembers = null;
        public Dictionary<string, DimensionMember> EffectiveMembers
        {
            get
            {
                if (_effectiveMembers == null)
                    _effectiveMembers = new Dictionary<string, DimensionMember>();
                return _effectiveMembers;
            }
        }

        public HypercubeTypedDimension(ITaxonomyXBRL taxonomy, Link link, IConcept hcdConcept, contextElementType contextElement)
            : base(taxonomy, link, hcdConcept, contextElement)
        {
        }

        public void AddMember(DimensionTypedMember member)
        {
            Members.Add(member);
            EffectiveMembers.Add(member.Name, member);
        }

        /// <summary>
        /// A null or explicit member fails the type test and is rejected. Members and
        /// EffectiveMembers are never consulted here.
        /// </summary>
        public override bool CheckMember(DimensionMember member)
        {
            if (member is DimensionTypedMember typedMember && typedMember.DimensionQname.Equals(Qname))
                return true;
            return false;
        }
    }
}
