/*
 * Represents the closed definition nodes of a breakdown tree and the synthetic rollup nodes used
 * to pad short branches. CreateNode sends rule definitions to SMRuleNode and relationship
 * definitions to RelationshipNode. FillLabels takes at most one label and one rc-code label per
 * referenced resource. The rollup factories create label-less children flagged as Rollup, a flag
 * that header cells report.
 */
using System;
using System.Collections.Generic;

namespace XBRLConverter.Taxonomy.Table
{
    public class ClosedNode : Node
    {
        private bool _rollup = false;

        /// <summary>
        /// Takes a parent but no definition, so nothing is read from the taxonomy; the rollup
        /// factories use this constructor.
        /// </summary>
        protected ClosedNode(IParentChild parent) :
            base(parent)
        {

        }

        protected ClosedNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.closedDefinitionNodetype dn, Link tableEnclosingLink, IParentChild parent, decimal order) :
            base(taxonomy, dn, tableEnclosingLink, parent, order)
        {

        }

        /// <summary>
        /// Can be set only by this class and its subclasses; it is true for nodes made by
        /// CreateRollupNode and is copied into header cells.
        /// </summary>
        public bool Rollup
        {
            get
            {
                return _rollup;
            }
            protected set
            {
                _rollup = value;
            }
        }

        /// <summary>
        /// Any closed definition other than a rule or relationship node throws ArgumentException
        /// naming its type.
        /// </summary>
        public static ClosedNode CreateNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.closedDefinitionNodetype dn, Link tableEnclosingLink, IParentChild parent, decimal order)
        {
            XML.xbrl_org_2014_table.RuleNodeType rn;
            if ((rn = dn as XML.xbrl_org_2014_table.RuleNodeType) != null)
            {
                return SMRuleNode.CreateNode(taxonomy, rn, tableEnclosingLink, parent, order);
            }
            else
            {
                XML.xbrl_org_2014_table.RelationshipNodeType relNode;
                if ((relNode = dn as XML.xbrl_org_2014_table.RelationshipNodeType) != null)
                {
                    return RelationshipNode.CreateNode(taxonomy, relNode, tableEnclosingLink, parent, order);
                }
                else
                {
                    throw new ArgumentException(String.Format("Создание структурного нода для типа \"{0}\"не предусмотрено", dn.GetType()));
                }
            }
        }

        protected override void FillLabels(IInformationProvider taxonomy, XML.xbrl_org_2014_table.DefinitionNodeType dn, Link tableEnclosingLink)
        {
            // Every element carrying this definition's label in the link is examined, but only
            // Resources contribute. For each one, the first Russian standard label and the first
            // rc-code label are added, so a single resource adds at most two labels.
            List<ILabeledElement> refNodes = taxonomy.Taxonomy.GetElementByLabelInsideLink(tableEnclosingLink, dn.label);
            foreach (ILabeledElement refNode in refNodes)
            { 
                Resource refRes;
                if ((refRes = refNode as Resource) != null)
                {
                    List<string> labels = taxonomy.Taxonomy.GetElementLabelByHref(refRes.href, "ru", "http://www.xbrl.org/2008/role/label");
                    foreach (string label in labels)
                    {
                        this.Labels.Add(new Label() { Value = label });
                        break;
                    }

                    List<string> codes = taxonomy.Taxonomy.GetElementLabelByHref(refRes.href, "ru", "http://www.eurofiling.info/xbrl/role/rc-code");
                    foreach (string code in codes)
                    {
                        this.Labels.Add(new Label() { Value = code, Lang = "ru", Role = "http://www.eurofiling.info/xbrl/role/rc-code" });
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The new node is a child of this node; the static overload accepts any parent, which lets
        /// open leaves be padded with closed rollup nodes.
        /// </summary>
        public ClosedNode CreateRollupNode(decimal order)
        {
            ClosedNode newNode = new ClosedNode(this);
            newNode.Rollup = true;
            newNode.Order = order;
            return newNode;
        }

        public static ClosedNode CreateRollupNode(decimal order, IParentChild parent)
        {
            ClosedNode newNode = new ClosedNode(parent);
            newNode.Rollup = true;
            newNode.Order = order;
            return newNode;
        }
    }
}
