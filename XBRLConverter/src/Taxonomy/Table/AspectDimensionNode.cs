/*
 * Expands a dimension aspect definition into one node per matching open aspect of that dimension.
 * CreateNode first builds an auxiliary node that holds the definition's filters; for the first
 * aspect child of a parent, that node also gets its own subtree and is registered as the parent's
 * open-aspect template. It then asks the information provider for the open aspects under the
 * parent, keeps those that pass every filter, and builds a constrained, labelled node with its own
 * subtree for each one.
 */
using System;
using System.Collections.Generic;

namespace XBRLConverter.Taxonomy.Table
{
    public class AspectDimensionNode : AspectNode
    {
        protected AspectDimensionNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode = false, string idNode = null, string idParentNode = null, bool forDataEntry = false) :
            base(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode, idNode, idParentNode, forDataEntry)
        {
            // The cast relies on AspectNode.CreateNode routing only dimensionAspect items here;
            // the dimension name becomes AspectName.
            this.AspectName = ((XML.xbrl_org_2014_table.dimensionAspectSpectype)dn.AspectItem).Value.ToString();
            this.IncludeUnreportedValue = ((XML.xbrl_org_2014_table.dimensionAspectSpectype)dn.AspectItem).includeUnreportedValue;
        }


        public static AspectDimensionNode CreateNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode = false)
        {
            AspectDimensionNode result = null;

            IChildNodeOpenAspect parentChildOpenAspect = parent as IChildNodeOpenAspect;
            // First aspect child of a parent that is not itself an aspect node: a parentless
            // auxiliary node with its own subtree is stored as the parent's ChildOpenAspectNode,
            // so later calls with the same parent skip this branch.
            if (parentChildOpenAspect != null && parentChildOpenAspect.ChildOpenAspectNode == null && (parent as AspectNode) == null)
            {
                result = new AspectDimensionNode(taxonomy, dn, tableEnclosingLink, null, order, true);
                result.CreateSubtreeNodes(taxonomy, dn, tableEnclosingLink, result);
                parentChildOpenAspect.ChildOpenAspectNode = result;
            }
            else if (createAuxNode)
            {
                // The auxiliary node gets a parent only when the parent is an AspectNode;
                // otherwise the cast yields null.
                result = new AspectDimensionNode(taxonomy, dn, tableEnclosingLink, parent as AspectNode, order, true);
                result.CreateSubtreeNodes(taxonomy, dn, tableEnclosingLink, result);
            }
            else
                result = new AspectDimensionNode(taxonomy, dn, tableEnclosingLink, null, order, true);

            AspectDimensionNode aspectNode = null;
            if (!createAuxNode)
            {
                IParentChild parentPC = null;
                if (parent is Node || parent is Breakdown)
                    parentPC = parent;
                // Only a Node or Breakdown parent scopes the lookup; any other kind of parent
                // passes null.
                List<TupleOpenAspectNode> aspects = taxonomy.GetOpenAspects(((XML.xbrl_org_2014_table.dimensionAspectSpectype)dn.AspectItem).Value.ToString(), parentPC);

                IChildNodeOpenAspect parentChild = parent as IChildNodeOpenAspect;
                if (parentChild != null)
                {
                    parentChild.ChildNodeOpenAspectName = ((XML.xbrl_org_2014_table.dimensionAspectSpectype)dn.AspectItem).Value.ToString();
                }

                foreach (TupleOpenAspectNode tupleOA in aspects)
                {
                    bool isSuitForAll = true;
                    // Item2 is the complement flag: the aspect must fail a complemented filter and
                    // pass all the others. Example: with filters (F1,false) and (F2,true), where
                    // F1 passes and F2 fails, the aspect is kept; with no filters, every aspect is
                    // kept.
                    foreach (Tuple<Filters.Filter, bool> filter in result.Filters)
                    {
                        bool isSuit = filter.Item1.CheckAspect(tupleOA.Aspect);
                        isSuitForAll = isSuitForAll && (filter.Item2 ? !isSuit : isSuit);
                    }
                    if (isSuitForAll)
                    {
                        aspectNode = new AspectDimensionNode(taxonomy, dn, tableEnclosingLink, parent, order, false, tupleOA.IdNode, tupleOA.IdParentNode, tupleOA.ForDataEntry);

                        ConstraintSet cs = new ConstraintSet(null);
                        cs.AddConstraint(tupleOA.Aspect);
                        aspectNode.ConstraintSets.Add(cs);

                        aspectNode.FillLabels(tupleOA.Aspect);

                        aspectNode.CreateSubtreeNodes(taxonomy, dn, tableEnclosingLink, aspectNode);
                    }
                }
            }

            // Returns only the last node built, or null when createAuxNode is true or no aspect
            // matched.
            return aspectNode;
        }

        protected void FillLabels(Aspect.Aspect aspect)
        {
            foreach (string label in aspect.Labels)
                this.Labels.Add(new Label() { Value = label, Source = LabelSourceEnum.processor });
        }

    }
}
