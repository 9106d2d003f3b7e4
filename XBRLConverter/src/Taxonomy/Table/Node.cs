using System;
using System.Collections.Generic;
using System.Linq;

namespace XBRLConverter.Taxonomy.Table
{
    /// <summary>
    /// A structural node of a breakdown's header tree. A node attaches itself to its parent when it
    /// is built, so the factories' results may be ignored.
    /// </summary>
    public class Node : IParentChild, IChildNodeOpenAspect
    {
        private IParentChild _parentNode;
        private List<IParentChild> _children = null;
        private List<Label> _labels = new List<Label>();
        private List<ConstraintSet> _constraintSets = new List<ConstraintSet>();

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

        public void AddChild(IParentChild newChild)
        {
            Children.Add(newChild);
            newChild.Parent = this;
        }

        public void RemoveChild(IParentChild newChild)
        {
            Children.Remove(newChild);
            newChild.Parent = null;
        }

        /// <summary>
        /// Sort key among siblings; padding nodes take decimal.MinValue.
        /// </summary>
        public decimal Order { get; protected set; }

        public List<Label> Labels
        {
            get
            {
                return _labels;
            }
        }

        public List<ConstraintSet> ConstraintSets
        {
            get
            {
                return _constraintSets;
            }
        }

        public string IdNode { get; set; }

        public string ChildNodeOpenAspectName { get; set; }

        public AspectNode ChildOpenAspectNode { get; set; }

        public bool ForDataEntry { get; protected set; }

        /// <summary>
        /// A node with no definition, such as roll-up and empty padding.
        /// </summary>
        protected Node(IParentChild parent)
        {
            if (parent != null)
                parent.AddChild(this);
        }

        /// <summary>
        /// Labels are read here; the subtree is left to the factories, which build it once the node
        /// is complete. A null parent leaves the node unattached, as for the template of an open
        /// aspect.
        /// </summary>
        protected Node(IInformationProvider taxonomy, XML.xbrl_org_2014_table.DefinitionNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order)
        {
            this.Order = order;
            this.FillLabels(taxonomy, dn, tableEnclosingLink);
            if (parent != null)
                parent.AddChild(this);
        }

        /// <summary>
        /// Closed definitions go to ClosedNode, aspect nodes to AspectNode; any other type throws
        /// ArgumentException.
        /// </summary>
        public static Node CreateNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.DefinitionNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order)
        {
            if (dn is XML.xbrl_org_2014_table.closedDefinitionNodetype)
            {
                return ClosedNode.CreateNode(taxonomy, (XML.xbrl_org_2014_table.closedDefinitionNodetype)dn, tableEnclosingLink, parent, order);
            }
            else if (dn is XML.xbrl_org_2014_table.AspectNodeType)
            {
                return AspectNode.CreateNode(taxonomy, (XML.xbrl_org_2014_table.AspectNodeType)dn, tableEnclosingLink, parent, order, false);
            }
            throw new ArgumentException(String.Format("Создание нода для типа \"{0}\" не предусмотрено", dn.GetType()));
        }

        /// <summary>
        /// A node without a definition of its own labels gets none; ClosedNode reads the labels of
        /// its resource.
        /// </summary>
        protected virtual void FillLabels(IInformationProvider taxonomy, XML.xbrl_org_2014_table.DefinitionNodeType dn, Link tableEnclosingLink)
        {
        }

        /// <summary>
        /// Builds the nodes that definition-node-subtree arcs lead to, in arc order, under parent.
        /// </summary>
        protected virtual void CreateSubtreeNodes(IInformationProvider taxonomy, XML.xbrl_org_2014_table.DefinitionNodeType dn, Link tableEnclosingLink, IParentChild parent)
        {
            List<Arc> arcs = taxonomy.Taxonomy.GetArcByStartLabel(tableEnclosingLink, dn.label);
            foreach (Arc arc in arcs.Where(p => p.arcrole == "http://xbrl.org/arcrole/2014/definition-node-subtree").OrderBy(p => p.order))
            {
                ILabeledElement subNode = taxonomy.Taxonomy.GetElementByLabelInsideLink(tableEnclosingLink, arc.to).FirstOrDefault();
                Node.CreateNode(taxonomy, (XML.xbrl_org_2014_table.DefinitionNodeType)subNode.ElementObject, tableEnclosingLink, parent, arc.order);
            }
        }

        /// <summary>
        /// Header rows of the tree under this node; htArr has one row per depth level.
        /// </summary>
        public XML.xbrl_org_2014_table_model.headertype[] GetTM(XML.xbrl_org_2014_table_model.headertype[] htArr)
        {
            return GetTMint(this, 0, htArr);
        }

        /// <summary>
        /// Appends the cell of startNode to the row of its level, then the cells of its children,
        /// in Order, to the rows below.
        /// </summary>
        public virtual XML.xbrl_org_2014_table_model.headertype[] GetTMint(IParentChild startNode, int level, XML.xbrl_org_2014_table_model.headertype[] htArr)
        {
            Node node = (Node)startNode;
            if (htArr[level] == null)
                htArr[level] = new XML.xbrl_org_2014_table_model.headertype();
            XML.xbrl_org_2014_table_model.headerCelltype newHC = new XML.xbrl_org_2014_table_model.headerCelltype();
            newHC.label = XBRLConverter.Utilities.MyExtensions.getTMLabels(node.Labels);
            newHC.span = node.GetSpan(startNode).ToString();
            if (!String.IsNullOrEmpty(node.ChildNodeOpenAspectName))
                newHC.childNodeOpenAspectName = node.ChildNodeOpenAspectName;
            newHC.constraint = node.ConstraintSets.SelectMany(p => p.Constraints).ToArray();
            newHC.rollup = (startNode as ClosedNode)?.Rollup ?? false;
            newHC.emptyNode = (startNode as OpenNode)?.EmptyNode ?? false;
            htArr[level].cell = (htArr[level].cell ?? new XML.xbrl_org_2014_table_model.headerCelltype[0]).Concat(new[] { newHC }).ToArray();

            foreach (Node child in startNode.Children.OfType<Node>().OrderBy(p => p.Order))
            {
                htArr = child.GetTMint(child, level + 1, htArr);
            }
            return htArr;
        }

        /// <summary>
        /// The number of leaves under startNode, 1 for a leaf.
        /// </summary>
        public int GetSpan(IParentChild startNode)
        {
            if (!startNode.Children.Any())
                return 1;
            return startNode.Children.Sum(p => GetSpan(p));
        }
    }
}
