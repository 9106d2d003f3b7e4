/*
 * Registry of PrimaryItems, indexed two ways: one item per link and concept pair, reused by GetPI,
 * and per concept a list of its items across links. The CheckDimensionalyValid overloads treat a
 * concept with no item as unconstrained and return true. Otherwise the concept overload passes if
 * any of the concept's items passes, the link overload uses that link's item, and the role
 * overload uses the first link of the role that has an item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XBRLConverter.Taxonomy.Dimension
{
    public class PICollection
    {
        /// <summary>
        /// Each concept maps to the items created for it in different links.
        /// </summary>
        private Dictionary<IConcept, List<PrimaryItem>> _conceptToPiDict = new Dictionary<IConcept, List<PrimaryItem>>();
        /// <summary>
        /// Inner dictionary per link, giving at most one item per concept in that link.
        /// </summary>
        private Dictionary<Link, Dictionary<IConcept, PrimaryItem>> _linktoPiDict = new Dictionary<Link, Dictionary<IConcept, PrimaryItem>>();

        /// <summary>
        /// Returns null, not an empty list, for a concept that was never registered.
        /// </summary>
        public List<PrimaryItem> FindPI(IConcept concept)
        {
            if (_conceptToPiDict.TryGetValue(concept, out var primaryItem))
            {
                return primaryItem;
            }
            else
                return null;
        }

        public PrimaryItem FindPI(Link link, IConcept concept)
        {
            if (_linktoPiDict.TryGetValue(link, out var dictPIconcept))
            {
                if (dictPIconcept.TryGetValue(concept, out var primaryItem))
                {
                    return primaryItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Example: a concept has items in links L1 and L2. L1's hypercubes reject the members but
        /// L2's accept them, so the result is true.
        /// </summary>
        public bool CheckDimensionalyValid(IConcept concept, IList<DimensionMember> members)
        {
            var baseconcept = FindPI(concept);
            if (baseconcept == null) return true;

            foreach (PrimaryItem p in baseconcept)
            {
                if (p.CheckHC(members))
                    return true;
            }
            return false;
        }

        public bool CheckDimensionalyValid(Link link, IConcept concept, IList<DimensionMember> members)
        {
            var baseconcept = FindPI(link, concept);
            if (baseconcept == null) return true;
            return baseconcept.CheckHC(members);
        }

        /// <summary>
        /// Links are tried in the order GetTaxonomyLinkByRole returns them. The first link holding
        /// an item decides alone, and later links are never consulted.
        /// </summary>
        public bool CheckDimensionalyValid(ITaxonomyXBRL taxonomy, string role, IConcept concept, IList<DimensionMember> members)
        {
            var linksByRole = taxonomy.GetTaxonomyLinkByRole(role);
            foreach (Link link in linksByRole)
            {
                var baseconcept = FindPI(link, concept);
                if (baseconcept != null)
                    return baseconcept.CheckHC(members);
            }
            return true;
        }

        /// <summary>
        /// Get-or-create. A new item's constructor reads its children, calling GetPI recursively
        /// before this item is registered. So the whole child subtree exists and is registered
        /// before the parent is added below.
        /// </summary>
        public PrimaryItem GetPI(ITaxonomyXBRL taxonomy, Link link, IConcept concept)
        {
            if (_linktoPiDict.TryGetValue(link, out var dictPIconcept))
            {
                if (dictPIconcept.TryGetValue(concept, out var primaryItem))
                    return primaryItem;
            }

            // Registration comes only after the constructor returns.
            var pi = new PrimaryItem(taxonomy, this, link, concept);

            Dictionary<IConcept, PrimaryItem> dictLink = null;
            if (!_linktoPiDict.TryGetValue(link, out dictLink))
            {
                dictLink = new Dictionary<IConcept, PrimaryItem>();
                _linktoPiDict.Add(link, dictLink);
            }
            dictLink.Add(concept, pi);

            List<PrimaryItem> listConcepts = null;
            if (!_conceptToPiDict.TryGetValue(concept, out listConcepts))
            {
                listConcepts = new List<PrimaryItem>();
                _conceptToPiDict.Add(concept, listConcepts);
            }
            if (!listConcepts.Contains(pi))
                listConcepts.Add(pi);

            return pi;
        }

        public void Clear()
        {
            _conceptToPiDict.Clear();
            _linktoPiDict.Clear();
        }

    }
}
