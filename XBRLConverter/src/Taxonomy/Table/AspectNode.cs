/*
 * Base class for table definition nodes bound to one aspect. CreateNode dispatches on the aspect
 * kind to the concrete factories, and the constructor collects the node's filters from
 * aspect-node-filter arcs. CreateSubtreeNodes recurses over definition-node-subtree arcs, and
 * GetTMint writes a node and its descendants as header cells, one header row per depth level. The
 * auxiliary flag is handed down a subtree, so the children of an auxiliary node are built as
 * auxiliary too.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XBRLConverter.Taxonomy.Table
{
    public class AspectNode : OpenNode
    {
        public string AspectName { get; protected set; }

        public bool IncludeUnreportedValue { get; protected set; }


        /// <summary>
        /// Set once in the constructor; marks auxiliary nodes, such as the filter-holding ones
        /// built by the dimension and period factories, and is passed on to aspect children in
        /// CreateSubtreeNodes.
        /// </summary>
        protected bool IsAuxNode
        {
            get
            {
                return _isAuxNode;
            }
            private set
            {
                _isAuxNode = value;
            }
        }
        private bool _isAuxNode = false;

        /// <summary>
        /// Pairs of filter and complement flag, filled by GetFilters through the Filters property.
        /// </summary>
        private List<Tuple<Filters.Filter, bool>> _filters = null;
        protected AspectNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode, string idNode, string idParentNode, bool forDataEntry) :
            base(taxonomy, dn, tableEnclosingLink, parent, order, forDataEntry)
        {
            this.IsAuxNode = createAuxNode;
            this.IdNode = idNode;
            this.IdParentNode = idParentNode;
            // Runs in the base constructor, before any derived constructor body, so AspectName is
            // not yet set while the filters are collected.
            this.GetFilters(taxonomy, dn, tableEnclosingLink);
        }

        public static AspectNode CreateNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode)
        {
            AspectNode result = null;

            // The checks are separate ifs, but an element name matches at most one of them; any
            // other aspect kind leaves the result null.
            if (dn.AspectItemElementName == XML.xbrl_org_2014_table.AspectItemChoiceType.conceptAspect)
            {
                result = AspectConceptNode.CreateNode(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode);

            }
            if (dn.AspectItemElementName == XML.xbrl_org_2014_table.AspectItemChoiceType.entityIdentifierAspect)
            {
                result = AspectEntityIdentifierNode.CreateNode(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode);
            }
            if (dn.AspectItemElementName == XML.xbrl_org_2014_table.AspectItemChoiceType.periodAspect)
            {
                result = AspectPeriodNode.CreateNode(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode);
            }
            if (dn.AspectItemElementName == XML.xbrl_org_2014_table.AspectItemChoiceType.unitAspect)
            {
                result = AspectUnitNode.CreateNode(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode);
            }
            if (dn.AspectItemElementName == XML.xbrl_org_2014_table.AspectItemChoiceType.dimensionAspect)
            {
                result = AspectDimensionNode.CreateNode(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode);
            }

            return result;
        }

        protected override void CreateSubtreeNodes(IInformationProvider taxonomy, XML.xbrl_org_2014_table.DefinitionNodeType dn, Link tableEnclosingLink, IParentChild parent)
        {
            // Children come from arcs that leave this definition's label in the same link, taken
            // in arc order and attached with this node as parent; arcs with other roles are
            // skipped. Each target label must resolve to a definition node in the link.
            List<Arc> arcs = taxonomy.Taxonomy.GetArcByStartLabel(tableEnclosingLink, dn.label);
            if (arcs != null)
            {
                foreach (Arc arc in arcs.OrderBy(p => p.order))
                {
                    if (arc.arcrole == "http://xbrl.org/arcrole/2014/definition-node-subtree")
                    {
                        ILabeledElement subNode = taxonomy.Taxonomy.GetElementByLabelInsideLink(tableEnclosingLink, arc.to).FirstOrDefault();
                        XML.xbrl_org_2014_table.DefinitionNodeType subDn = (XML.xbrl_org_2014_table.DefinitionNodeType)subNode.ElementObject;
                        if (subDn is XML.xbrl_org_2014_table.AspectNodeType)
                        {
                            // Passing IsAuxNode makes the children of an auxiliary node auxiliary
                            // as well, so the dimension and period factories return null for them
                            // instead of expanding open aspects.
                            AspectNode aspectNode = AspectNode.CreateNode(taxonomy, (XML.xbrl_org_2014_table.AspectNodeType)subDn, tableEnclosingLink, this, arc.order, this.IsAuxNode);
                        }
                        else
                        {
                            Node node = Node.CreateNode(taxonomy, subDn, tableEnclosingLink, this, arc.order);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Appends one cell for startNode to header row level, then recurses into its Node children
        /// in Order at level + 1, so htArr needs a slot for every depth below. startNode must be a
        /// Node. Labels, span, constraints and the rollup and empty flags come from startNode,
        /// while the open-aspect names and id come from this node.
        /// </summary>
        public override XML.xbrl_org_2014_table_model.headertype[] GetTMint(IParentChild startNode, int level, XML.xbrl_org_2014_table_model.headertype[] htArr)
        {
            Node node = startNode as Node;
            if (htArr[level] == null)
                htArr[level] = new XML.xbrl_org_2014_table_model.headertype();
            List<XML.xbrl_org_2014_table_model.headerCelltype> cells;
            // Cell arrays have a fixed size, so the row is copied to a list, extended and written
            // back.
            if (htArr[level].cell != null)
                cells = htArr[level].cell.ToList<XML.xbrl_org_2014_table_model.headerCelltype>();
            else
                cells = new List<XML.xbrl_org_2014_table_model.headerCelltype>();
            XML.xbrl_org_2014_table_model.headerCelltype newHC = new XML.xbrl_org_2014_table_model.headerCelltype();
            newHC.label = XBRLConverter.Utilities.MyExtensions.getTMLabels(node.Labels);
            newHC.span = node.GetSpan(startNode).ToString();
            if (!String.IsNullOrEmpty(this.ChildNodeOpenAspectName))
                newHC.childNodeOpenAspectName = this.ChildNodeOpenAspectName;
            newHC.nodeOpenAspectName = this.AspectName;
            newHC.idOpenAspectNode = this.IdNode;
            newHC.forDataEntry = this.ForDataEntry;
            List<XML.xbrl_org_2014_table_model.constrainttype> lc = new List<XML.xbrl_org_2014_table_model.constrainttype>();
            // Constraints from all constraint sets are merged with Union, which drops duplicates
            // according to the constraint type's equality.
            foreach (ConstraintSet cs in node.ConstraintSets)
            {
                lc = lc.Union(cs.Constraints).ToList<XML.xbrl_org_2014_table_model.constrainttype>();
            }
            newHC.constraint = lc.ToArray();
            newHC.rollup = false;
            ClosedNode cnode;
            if ((cnode = startNode as ClosedNode) != null)
            {
                newHC.rollup = cnode.Rollup;
            }
            OpenNode onode;
            if ((onode = startNode as OpenNode) != null)
            {
                newHC.emptyNode = onode.EmptyNode;
            }

            cells.Add(newHC);
            htArr[level].cell = cells.ToArray<XML.xbrl_org_2014_table_model.headerCelltype>();
            // Children that are not Nodes get no header cells.
            IOrderedEnumerable<Node> nodes = startNode.Children.Where<IParentChild>(child => (child as Node) != null).Select(child => child as Node).OrderBy<Node, decimal>(p => p.Order);
            if (nodes != null)
            {
                Node[] chArr = nodes.ToArray();
                if (chArr.Any<Node>())
                {
                    for (int i = 0; i < chArr.Length; i++)
                    {
                        htArr = chArr[i].GetTMint(chArr[i], level + 1, htArr);
                    }
                }
            }

            return htArr;
        }

        /// <summary>
        /// Never null: an empty list is created on first access.
        /// </summary>
        public List<Tuple<Filters.Filter, bool>> Filters
        {
            get
            {
                if (_filters == null)
                    _filters = new List<Tuple<Filters.Filter, bool>>();
                return _filters;
            }
        }

        /// <summary>
        /// Reads the arcs with the aspect-node-filter role from this definition's label; each must
        /// be an AspectNodeFilterArc, or a plain Exception is thrown. The arc's complement flag is
        /// paired with each target element that is a Filter; other targets are ignored, and no arcs
        /// means no filters.
        /// </summary>
        protected virtual void GetFilters(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink)
        {
            List<Arc> arcs = taxonomy.Taxonomy.GetArcByStartLabel(tableEnclosingLink, dn.label);
            if (arcs != null)
            {
                foreach (Arc arc in arcs.Where(p => p.arcrole == "http://xbrl.org/arcrole/2014/aspect-node-filter"))
                {
                    List<IElement> objs = taxonomy.Taxonomy.GetElementByLabel(tableEnclosingLink, arc.to);
                    bool complement = false;
                    XML.xbrl_org_2014_table.AspectNodeFilterArc anf = arc.ElementObject as XML.xbrl_org_2014_table.AspectNodeFilterArc;
                    if (anf != null)
                    {
                        complement = anf.complement;
                    }
                    else
                        throw new Exception(string.Format("Неправильный тип арки по роли {0}", arc.arcrole));
                    foreach (IElement obj in objs)
                    {
                        Filters.Filter f = obj as Filters.Filter;
                        if (f != null)
                        {
                            this.Filters.Add(new Tuple<Filters.Filter, bool>(f, complement));
                        }
                    }
                }
            }
        }


    }
}
