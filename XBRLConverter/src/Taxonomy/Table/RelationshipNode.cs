using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace XBRLConverter.Taxonomy.Table
{
    /// <summary>
    /// A node of the network that a concept or dimension relationship node selects. The definition
    /// expands into one node per related concept or member, nested as the network is, each
    /// constrained to its concept or member and labelled with its Russian standard label.
    /// </summary>
    public class RelationshipNode : ClosedNode
    {
        private static readonly XmlQualifiedName XfiRoot = new XmlQualifiedName("root", "http://www.xbrl.org/2008/function/instance");

        protected RelationshipNode(IInformationProvider taxonomy, IConcept concept, Aspect.Aspect aspect, IParentChild parent, decimal order) :
            base(parent)
        {
            this.Order = order;
            ConstraintSet cs = new ConstraintSet(null);
            cs.AddConstraint(aspect);
            this.ConstraintSets.Add(cs);
            foreach (string label in taxonomy.Taxonomy.GetConceptLabelByHref(concept.href, "ru", "http://www.xbrl.org/2003/role/label").Take(1))
                this.Labels.Add(new Label() { Value = label, Source = LabelSourceEnum.processor });
        }

        /// <summary>
        /// A concept relationship node follows its arcrole in the links of its linkrole (the
        /// standard link role by default), from each relationship source or, without one or with
        /// xfi:root, from the roots of the network. A dimension relationship node follows
        /// dimension-domain and domain-member arcs from its sources or, without one, from the
        /// dimension. The formula axis (descendant-or-self by default) decides whether the sources
        /// themselves get nodes and, with generations, how deep the nodes go. Returns the last node
        /// made at the top, or null.
        /// </summary>
        public static ClosedNode CreateNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.RelationshipNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order)
        {
            ITaxonomyXBRL txm = taxonomy.Taxonomy;
            XML.xbrl_org_2014_table.formulaAxistype axis = dn.formulaAxisSpecified ? dn.formulaAxis : XML.xbrl_org_2014_table.formulaAxistype.descendantorself;
            if (axis != XML.xbrl_org_2014_table.formulaAxistype.child && axis != XML.xbrl_org_2014_table.formulaAxistype.childorself &&
                axis != XML.xbrl_org_2014_table.formulaAxistype.descendant && axis != XML.xbrl_org_2014_table.formulaAxistype.descendantorself)
                throw new NotImplementedException(String.Format("Не поддерживается ось {0}", axis));
            bool withSelf = axis == XML.xbrl_org_2014_table.formulaAxistype.childorself || axis == XML.xbrl_org_2014_table.formulaAxistype.descendantorself;
            int generations = (axis == XML.xbrl_org_2014_table.formulaAxistype.child || axis == XML.xbrl_org_2014_table.formulaAxistype.childorself) ? 1
                : (dn.generations == null ? 0 : Int32.Parse(dn.generations));

            // xfi:root stands as null: its children are the roots of the network.
            List<IConcept> sources = (dn.relationshipSource ?? new XmlQualifiedName[0]).Select(p => p == XfiRoot ? null : txm.GetConceptByQname(p)).ToList();
            // A source that gets no node of its own even with a -self axis: xfi:root, or the dimension.
            IConcept sourceWithoutNode = null;
            List<Link> links;
            string[] arcroles;
            Func<IConcept, Aspect.Aspect> aspectOf;

            XML.xbrl_org_2014_table.dimensionRelationshipNodetype dimensionNode = dn as XML.xbrl_org_2014_table.dimensionRelationshipNodetype;
            if (dimensionNode != null)
            {
                links = (dn.linkrole != null ? txm.GetTaxonomyLinkByRole(dn.linkrole) : txm.Links).Where(p => p.link is XML.www_xbrl_org_2003_linkbase.definitionLink).ToList();
                arcroles = new[] { "http://xbrl.org/int/dim/arcrole/dimension-domain", "http://xbrl.org/int/dim/arcrole/domain-member" };
                aspectOf = member => new Aspect.AspectExplicitDimension(taxonomy, dimensionNode.dimension, false, member.Qname, null);
                if (!sources.Any())
                {
                    sourceWithoutNode = txm.GetConceptByQname(dimensionNode.dimension);
                    sources.Add(sourceWithoutNode);
                }
            }
            else
            {
                links = txm.GetTaxonomyLinkByRole(dn.linkrole ?? "http://www.xbrl.org/2003/role/link");
                arcroles = new[] { ((XML.xbrl_org_2014_table.ConceptRelationshipNodeType)dn).arcrole };
                aspectOf = concept => Aspect.Aspect.Create(taxonomy, new XML.xbrl_org_2008_formula.aspectsAbstractaspectConcept() { Item = concept.Qname });
                if (!sources.Any())
                    sources.Add(null);
            }

            ClosedNode result = null;
            foreach (IConcept source in sources)
            {
                if (withSelf && source != null && source != sourceWithoutNode)
                {
                    result = new RelationshipNode(taxonomy, source, aspectOf(source), parent, order);
                    AddChildNodes(taxonomy, links, arcroles, aspectOf, source, result, 1, generations);
                }
                else
                    result = AddChildNodes(taxonomy, links, arcroles, aspectOf, source, parent, 1, generations) ?? result;
            }
            return result;
        }

        /// <summary>
        /// Adds a node under parent for each concept that arcs lead to from concept (the roots, for
        /// a null concept), in arc order, and their own children down to generations (0 for no
        /// limit). Returns the last node added under parent.
        /// </summary>
        private static RelationshipNode AddChildNodes(IInformationProvider taxonomy, List<Link> links, string[] arcroles, Func<IConcept, Aspect.Aspect> aspectOf, IConcept concept, IParentChild parent, int generation, int generations)
        {
            RelationshipNode result = null;
            if (generations != 0 && generation > generations)
                return result;
            var children = new List<Tuple<decimal, IConcept>>();
            if (concept == null)
            {
                children.AddRange(GetRoots(taxonomy.Taxonomy, links, arcroles).Select(p => Tuple.Create(0m, p)));
            }
            else
            {
                foreach (Link link in links)
                {
                    foreach (Locator locator in taxonomy.Taxonomy.GetLocatorByHref(link, concept.href))
                    {
                        foreach (Arc arc in taxonomy.Taxonomy.GetArcByStartLabel(link, locator.label).Where(p => arcroles.Contains(p.arcrole)))
                            children.AddRange(taxonomy.Taxonomy.GetElementByLabel(link, arc.to).OfType<IConcept>().Select(p => Tuple.Create(arc.order, p)));
                    }
                }
            }
            foreach (var child in children.OrderBy(p => p.Item1))
            {
                result = new RelationshipNode(taxonomy, child.Item2, aspectOf(child.Item2), parent, child.Item1);
                AddChildNodes(taxonomy, links, arcroles, aspectOf, child.Item2, result, generation + 1, generations);
            }
            return result;
        }

        /// <summary>
        /// Concepts that arcs of the network start from and that none leads to, in link order.
        /// </summary>
        private static List<IConcept> GetRoots(ITaxonomyXBRL taxonomy, List<Link> links, string[] arcroles)
        {
            var from = new List<IConcept>();
            var to = new List<IConcept>();
            foreach (Link link in links)
            {
                foreach (Arc arc in link.Children.OfType<Arc>().Where(p => arcroles.Contains(p.arcrole)))
                {
                    from.AddRange(taxonomy.GetElementByLabel(link, arc.from).OfType<IConcept>());
                    to.AddRange(taxonomy.GetElementByLabel(link, arc.to).OfType<IConcept>());
                }
            }
            return from.Distinct().Except(to).ToList();
        }
    }
}
