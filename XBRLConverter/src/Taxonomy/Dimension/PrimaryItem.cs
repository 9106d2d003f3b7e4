/*
 * A node in the primary-item tree of one definition link. Its constructor follows domain-member
 * arcs from its concept and obtains child items through PICollection.GetPI, so a link and concept
 * pair yields one shared node. AddChild points each child's Parent back at this node.
 * TaxonomyDimensions attaches hypercubes with AddHC. EffectiveHypercubes adds those inherited from
 * PrimaryItem ancestors, and CheckHC requires every effective hypercube to accept the members.
 * Because nodes are shared, a node reached from two parents keeps the parent that added it last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XBRLConverter.Taxonomy.Dimension
{
    public class PrimaryItem : IParentChild
    {
        /// <summary>
        /// Set only through AddChild or RemoveChild on the parent side, so it holds the last adding
        /// parent.
        /// </summary>
        private IParentChild _parentNode;
        private List<IParentChild> _children = null;
        private List<HypercubeBase> _hypercubes = null;
        /// <summary>
        /// Computed on first read and then cached. A parent assigned after that first read is not
        /// reflected.
        /// </summary>
        private List<HypercubeBase> _effectiveHypercubes = null;

        ITaxonomyXBRL _taxonomy;

        /// <summary>
        /// Concept, Link and _taxonomy must be set before ReadChildren, which uses them to walk the
        /// arcs.
        /// </summary>
        internal PrimaryItem(ITaxonomyXBRL taxonomy, PICollection piCollection, Link link, IConcept concept)
        {
            this.Concept = concept;
            this.Link = link;

            _taxonomy = taxonomy;

            ReadChildren(piCollection, link, concept);
        }

        public IParentChild Parent
        {
            get
            {
                return _parentNode;
            }
            set
            {
                _parentNode = value;
            }
        }

        public List<IParentChild> Children
        {
            get
            {
                if (_children == null)
                    _children = new List<IParentChild>();
                return _children;
            }
        }

        /// <summary>
        /// Overwrites the child's Parent but does not remove the child from its previous parent's
        /// Children.
        /// </summary>
        public void AddChild(IParentChild newChild)
        {
            Children.Add(newChild);
            newChild.Parent = this;
        }

        /// <summary>
        /// Clears Parent even when the child was not in this node's list.
        /// </summary>
        public void RemoveChild(IParentChild newChild)
        {
            Children.Remove(newChild);
            newChild.Parent = null;
        }

        public List<HypercubeBase> Hypercubes
        {
            get
            {
                if (_hypercubes == null)
                    _hypercubes = new List<HypercubeBase>();
                return _hypercubes;
            }
        }

        /// <summary>
        /// Example: own hypercubes [H1] and parent's effective [H2, H1] give [H1, H2], because
        /// Union keeps own items first and drops repeats.
        /// </summary>
        public List<HypercubeBase> EffectiveHypercubes
        {
            get
            {
                // With no PrimaryItem parent, the cached value is the Hypercubes list itself, so
                // later AddHC calls show through. With a parent, it is a snapshot copy made by
                // ToList.
                if (_effectiveHypercubes == null)
                {
                    _effectiveHypercubes = Hypercubes;
                    if (this.Parent is PrimaryItem parent)
                        _effectiveHypercubes = _effectiveHypercubes.Union(parent.EffectiveHypercubes).ToList();
                }
                return _effectiveHypercubes;
            }
        }

        public IConcept Concept { get; set; }
        public Link Link { get; set; }

        /// <summary>
        /// Builds child items from domain-member arcs. With a targetRole, the concept is found in
        /// the arc's own link and read from the first link of that role that locates it.
        /// </summary>
        private void ReadChildren(PICollection piCollection, Link link, IConcept concept)
        {
            // Finds this concept's locators in the link, then keeps only the domain-member arcs
            // leaving each locator.
            var hrefElems = _taxonomy.GetLocatorByHref(link, concept.href);
            foreach (var hrefElem in hrefElems)
            {
                var arcs = _taxonomy.GetArcByStartLabel(link, hrefElem.label);

                if (arcs != null && arcs.Any())
                {
                    var domainMemberArcs = arcs.Where(p => p.arcrole == "http://xbrl.org/int/dim/arcrole/domain-member");
                    foreach (var arc in domainMemberArcs)
                    {
                        if (arc is DefinitionArc definitionArc)
                        {
                            if (!string.IsNullOrEmpty(definitionArc.targetRole))
                            {
                                PrimaryItem pi = null;
                                var targetRoleLinks = _taxonomy.GetTaxonomyLinkByRole(definitionArc.targetRole);
                                // pi stays null, and the exception below is thrown, when the label
                                // resolves to no Concept or when no definition link of the role
                                // locates it.
                                var memberConcept = _taxonomy.GetElementByLabel(link, definitionArc.to).OfType<Concept>().FirstOrDefault();
                                foreach (Link targetRoleLink in targetRoleLinks.Where(p => p.link is XML.www_xbrl_org_2003_linkbase.definitionLink))
                                {
                                    if (memberConcept != null && _taxonomy.GetLocatorByHref(targetRoleLink, memberConcept.href).Any())
                                    {
                                        pi = piCollection.GetPI(_taxonomy, targetRoleLink, memberConcept);
                                        break;
                                    }
                                }
                                if (pi == null)
                                    throw new Exception($"Не найден элемент с меткой {definitionArc.to} для targetRole = {definitionArc.targetRole}");

                                AddChild(pi);
                            }
                            else
                            {
                                // Every Concept the label resolves to in this link becomes a
                                // child. A label shared by several elements therefore yields
                                // several children.
                                var memberElem = _taxonomy.GetElementByLabel(link, definitionArc.to);
                                foreach (var item in memberElem)
                                {
                                    if (item is Concept memberConcept)
                                    {
                                        var pi = piCollection.GetPI(_taxonomy, link, memberConcept);
                                        AddChild(pi);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores a hypercube already in the list.
        /// </summary>
        public void AddHC(HypercubeBase hc)
        {
            if (!Hypercubes.Contains(hc))
                Hypercubes.Add(hc);
        }

        /// <summary>
        /// Every effective hypercube must accept the members. With no effective hypercubes the
        /// result is true. Example: for [H1, H2], if H2 rejects, the result is false even though H1
        /// accepts.
        /// </summary>
        public bool CheckHC(IList<DimensionMember> members)
        {
            foreach (HypercubeBase hcBase in EffectiveHypercubes)
            {
                if (!hcBase.CheckHC(members))
                    return false;
            }

            return true;
        }
    }
}
