/*
 * Root of one breakdown tree on a table axis. The constructor reads the breakdown's labels,
 * attaches itself to the given parent and builds its node tree from breakdown-tree arcs. It then
 * pads every shorter branch so that all leaves reach the same depth. GetTM turns the balanced tree
 * into a headers model with one header row per depth level. Aspect node factories record the first
 * open aspect child and its name here through IChildNodeOpenAspect.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XBRLConverter.Taxonomy.Table
{
    public class Breakdown : IParentChild, IChildNodeOpenAspect
    {
        private IParentChild _parentNode;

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

        private List<IParentChild> _children = null;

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
        /// Keeps the child's parent link in step with the list; RemoveChild clears that link again.
        /// </summary>
        public void AddChild(IParentChild newChild)
        {
            this.Children.Add(newChild);
            newChild.Parent = this;
        }

        public void RemoveChild(IParentChild newChild)
        {
            this.Children.Remove(newChild);
            newChild.Parent = null;
        }

        private List<Label> _labels = new List<Label>();
        public List<Label> Labels
        {
            get
            {
                return _labels;
            }
        }

        public decimal Order { get; set; }

        public Axis Axis { get; set; }

        public string ChildNodeOpenAspectName { get; set; }

        public AspectNode ChildOpenAspectNode { get; set; }

        /// <summary>
        /// Preconditions: parent is non-null, and the breakdown label has arcs in the link.
        /// </summary>
        public Breakdown(IInformationProvider taxonomy, XML.xbrl_org_2014_table.breakdowntype breakdown, ILabeledElement breakdownItem, Link tableEnclosingLink, XML.xbrl_org_2014_table.axistype axis, decimal order, IParentChild parent)
        {
            Resource res = breakdownItem as Resource;
            if (res != null)
            {
                // Labels are read only when the breakdown element is a Resource, using Russian and
                // the standard label role.
                List<string> labels = taxonomy.Taxonomy.GetElementLabelByHref(res.href, "ru", "http://www.xbrl.org/2008/role/label");
                foreach (string label in labels)
                    this.Labels.Add(new Label() { Value = label });
            }
            parent.AddChild(this);
            this.Order = order;
            // Axis is a direct enum cast from the schema's axistype, so the two enums must keep
            // matching numeric values.
            this.Axis = (Axis)axis;
            List<Arc> arcs = taxonomy.Taxonomy.GetArcByStartLabel(tableEnclosingLink, breakdown.label);
            // Top-level nodes are created in arc order with this breakdown as parent; arcs with
            // other roles are ignored.
            foreach (Arc arc in arcs.OrderBy(p => p.order))
            {
                if (arc.arcrole == "http://xbrl.org/arcrole/2014/breakdown-tree")
                {
                    ILabeledElement subNode = taxonomy.Taxonomy.GetElementByLabelInsideLink(tableEnclosingLink, arc.to).FirstOrDefault();
                    XML.xbrl_org_2014_table.DefinitionNodeType subDn = (XML.xbrl_org_2014_table.DefinitionNodeType)subNode.ElementObject;

                    Node node = Node.CreateNode(taxonomy, subDn, tableEnclosingLink, this, arc.order);

                }
            }

            // Padding has to follow the construction of the whole tree, because it depends on the
            // deepest leaf.
            this.HeightBalanceing();

        }


        /// <summary>
        /// Returns the depth of the deepest descendant, counting startNode as level. Example:
        /// breakdown → A → B together with breakdown → C gives 2, since B sits at level 2.
        /// </summary>
        private int GetMaxDepth(IParentChild startNode, int level)
        {
            int maxDepth = level;

            foreach (IParentChild child in startNode.Children)
            {
                int subDepth = GetMaxDepth(child, level + 1);
                if (subDepth > maxDepth)
                    maxDepth = subDepth;
            }

            return maxDepth;

        }

        /// <summary>
        /// Walks to each leaf and, if the leaf sits above maxDepth, hangs a chain of maxDepth -
        /// level nodes below it, each one a child of the previous. Example: with maxDepth 2, leaf C
        /// at level 1 gets one node. Padding nodes use order decimal.MinValue, so they sort before
        /// any real sibling. Leaves that are neither closed nor open nodes are left as they are.
        /// </summary>
        private void AddRollupNodes(IParentChild startNode, int level, int maxDepth)
        {
            if (!startNode.Children.Any())
            {
                if (level < maxDepth)
                {
                    ClosedNode cl;
                    if ((cl = startNode as ClosedNode) != null)
                    {
                        SMRuleNode sm;
                        // A closed leaf gets rollup nodes when it names no child open aspect, and
                        // a non-abstract SMRuleNode gets them regardless; otherwise a chain of
                        // empty open nodes is added.
                        if (String.IsNullOrEmpty(cl.ChildNodeOpenAspectName) || (((sm = cl as SMRuleNode) != null) && (!sm.Abstract)))
                        {
                            ClosedNode prew = cl;
                            for (int i = 0; i < (maxDepth - level); i++)
                            {
                                prew = prew.CreateRollupNode(decimal.MinValue);
                            }
                        }
                        else
                        {
                            IParentChild prew = cl;
                            for (int i = 0; i < (maxDepth - level); i++)
                            {
                                prew = OpenNode.CreateEmptyNode(prew);
                            }
                        }
                    }
                    else
                    {
                        OpenNode optn;
                        if ((optn = startNode as OpenNode) != null)
                        {
                            // An open leaf that names a child open aspect gets empty open nodes;
                            // any other open leaf gets closed rollup nodes.
                            if (!String.IsNullOrEmpty(optn.ChildNodeOpenAspectName))
                            {
                                OpenNode prew = optn;
                                for (int i = 0; i < (maxDepth - level); i++)
                                {
                                    prew = prew.CreateEmptyNode();
                                }
                            }
                            else
                            {
                                IParentChild prew = optn;
                                for (int i = 0; i < (maxDepth - level); i++)
                                {
                                    prew = ClosedNode.CreateRollupNode(decimal.MinValue, prew);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (IParentChild child in startNode.Children)
                {
                    AddRollupNodes(child, level + 1, maxDepth);
                }
            }

        }

        public void HeightBalanceing()
        {
            int maxDepth = this.GetMaxDepth(this, 0);
            this.AddRollupNodes(this, 0, maxDepth);
        }

        /// <summary>
        /// Builds one group, labelled with the breakdown's labels, whose header array has one row
        /// per depth level: maxDepth rows, since the breakdown itself is level 0. Each top-level
        /// node, in Order, adds its cells to that array. Without Node children the header stays
        /// null.
        /// </summary>
        public XML.xbrl_org_2014_table_model.headerstype GetTM()
        {
            XML.xbrl_org_2014_table_model.headerstype hs = new XML.xbrl_org_2014_table_model.headerstype();
            hs.axis = (XML.xbrl_org_2014_table.axistype)this.Axis;

            if (!String.IsNullOrEmpty(this.ChildNodeOpenAspectName))
                hs.childNodeOpenAspectName = this.ChildNodeOpenAspectName;

            XML.xbrl_org_2014_table_model.grouptype gt = new XML.xbrl_org_2014_table_model.grouptype();

            hs.group = new XML.xbrl_org_2014_table_model.grouptype[] { gt };

            gt.label = XBRLConverter.Utilities.MyExtensions.getTMLabels(this.Labels);

            IOrderedEnumerable<Node> nodes = this.Children.Where<IParentChild>(child => (child as Node) != null).Select(child => child as Node).OrderBy<Node, decimal>(p => p.Order);
            if (nodes != null)
            {
                Node[] chArr = nodes.ToArray();
                if (chArr.Any<Node>())
                {
                    int maxDepth = this.GetMaxDepth(this, 0);
                    XML.xbrl_org_2014_table_model.headertype[] htArr = new XML.xbrl_org_2014_table_model.headertype[maxDepth];
                    gt.header = htArr;
                    for (int i = 0; i < chArr.Length; i++)
                    {
                        htArr = chArr[i].GetTM(htArr);
                    }
                }
            }

            return hs;
        }

    }
}
