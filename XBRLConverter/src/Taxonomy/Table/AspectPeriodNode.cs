/*
 * Expands a period aspect definition into one node per open period aspect under the parent. It
 * follows the same auxiliary-node steps as the dimension variant but applies no filters. Each
 * expanded node gets the aspect as its single constraint set, the aspect's labels and its own
 * subtree, and the parent's ChildNodeOpenAspectName is set to "period".
 */
using System.Collections.Generic;

namespace XBRLConverter.Taxonomy.Table
{
    public class AspectPeriodNode : AspectNode
    {
        protected AspectPeriodNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode = false, string idNode = null, string idParentNode = null, bool forDataEntry = false) :
            base(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode, idNode, idParentNode, forDataEntry)
        {
            this.AspectName = "period";
        }

        public static AspectPeriodNode CreateNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode = false)
        {
            AspectPeriodNode result = null;

            IChildNodeOpenAspect parentChildOpenAspect = parent as IChildNodeOpenAspect;
            // The first aspect child of a non-aspect parent gets a parentless auxiliary node with
            // its own subtree, registered as the parent's ChildOpenAspectNode; later siblings skip
            // this branch.
            if (parentChildOpenAspect != null && parentChildOpenAspect.ChildOpenAspectNode == null && (parent as AspectNode) == null)
            {
                result = new AspectPeriodNode(taxonomy, dn, tableEnclosingLink, null, order, true);
                result.CreateSubtreeNodes(taxonomy, dn, tableEnclosingLink, result);
                parentChildOpenAspect.ChildOpenAspectNode = result;
            }
            else if (createAuxNode)
            {
                result = new AspectPeriodNode(taxonomy, dn, tableEnclosingLink, parent as AspectNode, order, true);
                result.CreateSubtreeNodes(taxonomy, dn, tableEnclosingLink, result);
            }
            else
                result = new AspectPeriodNode(taxonomy, dn, tableEnclosingLink, null, order, true);

            AspectPeriodNode aspectNode = null;
            if (!createAuxNode)
            {
                IParentChild parentPC = null;
                if (parent is Node || parent is Breakdown)
                    parentPC = parent;
                List<TupleOpenAspectNode> aspects = taxonomy.GetOpenAspects("period", parentPC);

                IChildNodeOpenAspect parentChild = parent as IChildNodeOpenAspect;
                if (parentChild != null)
                {
                    parentChild.ChildNodeOpenAspectName = "period";
                }

                // Each returned period aspect yields a node; unlike the dimension variant, no
                // filter test is made here.
                foreach (TupleOpenAspectNode tupleOA in aspects)
                {
                    aspectNode = new AspectPeriodNode(taxonomy, dn, tableEnclosingLink, parent, order, false, tupleOA.IdNode, tupleOA.IdParentNode, tupleOA.ForDataEntry);
                    ConstraintSet cs = new ConstraintSet(null);
                    cs.AddConstraint(tupleOA.Aspect);
                    aspectNode.ConstraintSets.Add(cs);

                    aspectNode.FillLabels(tupleOA.Aspect);

                    aspectNode.CreateSubtreeNodes(taxonomy, dn, tableEnclosingLink, aspectNode);
                }
            }

            // Returns the last node built, or null when createAuxNode is true or no period aspects
            // were found.
            return aspectNode;
        }

        /// <summary>
        /// Same as the dimension variant: each aspect label is added with processor as its source.
        /// </summary>
        protected void FillLabels(Aspect.Aspect aspect)
        {
            foreach (string label in aspect.Labels)
                this.Labels.Add(new Label() { Value = label, Source = LabelSourceEnum.processor });
        }

    }
}
