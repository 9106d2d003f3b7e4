/*
 * Builds one table definition from the taxonomy and turns it into Table Model headers. The
 * constructor follows the table's table-breakdown arcs inside its enclosing link and creates a
 * Breakdown on the x, y or z axis each arc names. It then merges later breakdowns on an axis into
 * the first one when their aspect nodes point at parent nodes there, so each axis becomes one
 * tree. GetTM renders each axis by taking its breakdowns in arc order and multiplying every
 * further one into the combined header with ProjectingHeader.
 */
using System.Collections.Generic;
using System.Linq;
using XBRLConverter.Utilities;
using XBRLConverter.XML;
using XBRLConverter.XML.xbrl_org_2014_table;
using XBRLConverter.XML.xbrl_org_2014_table_model;

namespace XBRLConverter.Taxonomy.Table
{
    /// <summary>
    /// Описание таблицы
    /// </summary>
    public class Table : IParentChild
    {
        #region Common_properties
        /// <summary>
        /// Бриф-разделы
        /// </summary>
        private Dictionary<Axis, List<Breakdown>> _bd = null;

        /// <summary>
        /// Таблица сама стала контейнером для своих разделов,
        /// чтобы иметь возможность выстроить всех своих потомков
        /// и работать с ними, как с деревом.
        /// </summary>
        private List<IParentChild> _children = null;

        private IParentChild _parentNode = null;

        #endregion

        public IParentChild Parent { get { return _parentNode; } set { _parentNode = value; } }

        public List<IParentChild> Children
        {
            get { if (_children == null) _children = new List<IParentChild>(); return _children; }
        }

        /// <summary>
        /// Keeps both sides of the link in step: the child is appended to Children and its Parent
        /// is set to this table.
        /// </summary>
        public void AddChild(IParentChild newChild)
        {
            Children.Add(newChild);
            newChild.Parent = this;
        }

        /// <summary>
        /// Parent is cleared even if the child was not in the list.
        /// </summary>
        public void RemoveChild(IParentChild newChild)
        {
            Children.Remove(newChild);
            newChild.Parent = null;
        }

        /// <summary>
        /// Описывает спиоок бриф-разделов, относящихся к оси seriase
        /// </summary>
        public Dictionary<Axis, List<Breakdown>> Bd
        {
            get
            {
                // All three axes are created together on first access, so a lookup by x, y or z
                // always finds a list, possibly empty.
                if (_bd == null)
                {
                    _bd = new Dictionary<Axis, List<Breakdown>>();
                    _bd.Add(Axis.x, new List<Breakdown>());
                    _bd.Add(Axis.y, new List<Breakdown>());
                    _bd.Add(Axis.z, new List<Breakdown>());
                }
                return _bd;
            }
        }


        public Table(IInformationProvider taxonomy, XBRLConverter.XML.xbrl_org_2014_table.tabletype tableItem, Resource tableResource, Link tableEnclosingLink, IParentChild parent)
        {
            // Only arcs that start at this table's label within the same enclosing link are
            // considered.
            var tableArcs = taxonomy.Taxonomy.GetArcByStartLabel(tableEnclosingLink, tableItem.label);
            foreach (var item in tableArcs)
            {
                // Arcs with any other arcrole, and arcs whose element is not a tableBreakdownArc,
                // are skipped.
                if (item.arcrole == "http://xbrl.org/arcrole/2014/table-breakdown")
                {
                    var bdArcBase = item.ElementObject as tableBreakdownArc;
                    if (bdArcBase != null)
                    {
                        // The arc's target label is resolved inside the same link and the first
                        // match is used. The arc's order becomes the breakdown's Order, which
                        // later sorts breakdowns on the axis.
                        var breakdown = taxonomy.Taxonomy.GetElementByLabelInsideLink(tableEnclosingLink, item.to).FirstOrDefault();
                        Bd[(Axis)bdArcBase.axis].Add(
                            new Breakdown(taxonomy, (XBRLConverter.XML.xbrl_org_2014_table.breakdowntype)breakdown.ElementObject, breakdown, tableEnclosingLink, bdArcBase.axis, item.order, this));
                    }
                }
            }
            // Merging runs only after every breakdown exists, because it compares breakdowns on
            // the same axis with each other.
            JoinBDsWithAspectNodes();
        }

        /// <summary>
        /// Выстраивает в одну линию заголовки таблицы.
        /// Вызывается для добавления в основную шапку таблицы остальные шаблоны по оси s.
        /// </summary>
        /// <param name="item">добавляемый  заголовок</param>
        /// <param name="header">основной заголовок</param>
        /// <returns>Комбинированную основную таблицу</returns>
        private XBRLConverter.XML.xbrl_org_2014_table_model.headerstype ProjectingHeader(
            XBRLConverter.XML.xbrl_org_2014_table_model.headerstype item,
            XBRLConverter.XML.xbrl_org_2014_table_model.headerstype header)
        {
            // If either side has no header rows there is nothing to multiply out: header comes
            // back unchanged apart from passing on the open aspect name, or item when only item
            // has rows.
            if (item.group[0].header == null || header.group[0].header == null)
            {
                if (header.group[0].header != null && !string.IsNullOrEmpty(item.childNodeOpenAspectName))
                {
                    foreach (var cell in header.group[0].header[header.group[0].header.Length - 1].cell)
                    {
                        if (string.IsNullOrEmpty(cell.childNodeOpenAspectName))
                            cell.childNodeOpenAspectName = item.childNodeOpenAspectName;
                    }
                }
                return header.group[0].header != null ? header : item;
            }

            // Only group 0 is used on both sides. The total span of item's top row is the width of
            // one copy of item, and every header column is widened by this factor.
            var col1Cells = item.group[0].header[0].cell;
            var col1CellSpan = 0;
            foreach (var cell in col1Cells)
            {
                var span = 1;
                // TryParse leaves span at 0 on failure, so it is reset; a missing or unparsable
                // span counts as one column.
                if (!int.TryParse(cell.span, out span))
                    span = 1;
                col1CellSpan += span;
            }

            var maxDepth = header.group[0].header.Length;

            // Starts from header's existing rows; the rows of item are appended below them.
            var newHeaders = header.group[0].header.ToList();
            XBRLConverter.XML.xbrl_org_2014_table_model.headertype[] borderHeaders = null;

            for (int d = 0; d < maxDepth; d++)
            {
                foreach (var cell in header.group[0].header[d].cell)
                {
                    var span = 1;
                    if (!int.TryParse(cell.span, out span))
                        span = 1;
                    // Example: header row [A, B] with span 1 each, and item row [p, q] with span
                    // 1, give a factor of 2, so A and B become span 2.
                    cell.span = (span * col1CellSpan).ToString();

                    // Only cells in header's deepest row receive copies of item beneath them.
                    if (d == maxDepth-1)
                    {
                        if (!cell.emptyNode)
                            cell.childNodeOpenAspectName = item.childNodeOpenAspectName;

                        // The border rows are created once and shared by every deepest cell, so
                        // each cell appends its copy of item left to right. In the example, the
                        // appended row becomes [p, q, p, q].
                        if (borderHeaders==null)
                        {
                            borderHeaders = new XBRLConverter.XML.xbrl_org_2014_table_model.headertype[item.group[0].header.Length];
                        }
                        
                        for (int bh = 0; bh < item.group[0].header.Length; bh++)
                        {
                            if(borderHeaders[bh]==null)
                            {
                                borderHeaders[bh] = new XBRLConverter.XML.xbrl_org_2014_table_model.headertype();
                                newHeaders.Add(borderHeaders[bh]);
                            }

                            List<XBRLConverter.XML.xbrl_org_2014_table_model.headerCelltype> cellCollection = null;
                            if (borderHeaders[bh].cell == null)
                                cellCollection = new List<XBRLConverter.XML.xbrl_org_2014_table_model.headerCelltype>();
                            else cellCollection = new List<XBRLConverter.XML.xbrl_org_2014_table_model.headerCelltype>(borderHeaders[bh].cell);
                            
                            // Item's own cell objects are appended under a normal cell. Under an
                            // empty header cell, one empty placeholder is added per item cell, so
                            // the columns stay aligned.
                            foreach (var borderCell in item.group[0].header[bh].cell)
                            {
                                if(!cell.emptyNode)
                                    cellCollection.Add(borderCell);
                                else 
                                    cellCollection.Add(new XBRLConverter.XML.xbrl_org_2014_table_model.headerCelltype { emptyNode = true});
                            }
                            borderHeaders[bh].cell = cellCollection.ToArray();
                        }
                    }
                }
            }
            // Header is changed in place and returned; item's rows now appear inside it as the
            // bottom rows.
            header.group[0].header = newHeaders.ToArray();

            return header;
        }

        /// <summary>
        /// Получение представления таблицы в Table Model
        /// </summary>
        /// <returns></returns>
        public XBRLConverter.XML.xbrl_org_2014_table_model.tabletype GetTM()
        {
            XBRLConverter.XML.xbrl_org_2014_table_model.tabletype result = new XBRLConverter.XML.xbrl_org_2014_table_model.tabletype();
            
            var rows = new List<object>();
            // An axis without breakdowns adds nothing, so Items can hold fewer than three header
            // entries.
            foreach (var type in Bd.Keys)
            {
                XBRLConverter.XML.xbrl_org_2014_table_model.headerstype yHeader = null;
                // The lowest Order becomes the base header, and each following breakdown is
                // projected under it. Breakdowns merged away in JoinBDsWithAspectNodes no longer
                // appear here.
                foreach (Breakdown yBD in Bd[type].OrderBy(p=>p.Order))
                {
                    var resultX = yBD.GetTM();
                    if (yHeader != null)
                        yHeader = ProjectingHeader(resultX, yHeader);
                    else yHeader = resultX;
                }
                if (yHeader != null)
                    rows.Add(yHeader);
            }
            result.Items = rows.ToArray();

            return result;
        }

        /// <summary>
        /// Получение списка окончаний дерева, который может быть заполнен узлами-моделями
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        private List<IParentChild> GetLeaves(IParentChild start)
        {
            // Collects childless descendants depth-first in child order, and a childless start is
            // its own only leaf. For example, start with children A (holding a1 and a2) and B
            // gives [a1, a2, B].
            List<IParentChild> result = new List<IParentChild>();
            if (start.Children.Any())
            {
                foreach (var child in start.Children)
                {
                    if (child.Children.Any())
                    {
                        var children = GetLeaves(child);
                        result.AddRange(children);
                    }
                    else result.Add(child);
                }
            }
            else result.Add(start);
            
            return result;
        }

        /// <summary>
        /// Выравнивает ветви дерева по ширине 
        /// </summary>
        private void JoinBDsWithAspectNodes()
        {
            foreach (var item in Bd.Keys)
            {
                // Axes with zero or one breakdown have nothing to merge.
                if (Bd[item].Count > 1)
                {
                    List<Breakdown> breakdownToRemove = new List<Breakdown>();
                    Breakdown granparent = null;
                    // granparent is set once to the lowest-Order breakdown and never changes, so
                    // every later breakdown is merged into that first one.
                    foreach (Breakdown bd in Bd[item].OrderBy(p=>p.Order))
                    {
                        if (granparent != null)
                        {
                            // A later breakdown is merged only if one of its direct children is an
                            // AspectNode with IdParentNode set.
                            var openaspectNode = bd.Children.FirstOrDefault(p => p is AspectNode && (p as AspectNode).IdParentNode != null);
                            if (openaspectNode != null)
                            {
                                // Leaves are recomputed on each merge, so they include nodes
                                // attached by earlier merges; only Node leaves are candidates.
                                var leaves = GetLeaves(granparent);
                                var nodes = leaves.Where(l => l is Node).Select(l => l as Node);
                                var aspectNodes = bd.Children.Where(c => c is AspectNode).Select(c => c as AspectNode);

                                foreach (var item2 in aspectNodes)
                                {
                                    // Each aspect node is hung under the leaf whose IdNode equals
                                    // its IdParentNode. Aspect nodes without a match are left
                                    // where they are.
                                    var ln = nodes.FirstOrDefault(p => p.IdNode == item2.IdParentNode);
                                    if (ln != null)
                                    {
                                        ln.AddChild(item2);
                                    }
                                }

                                // Every leaf Node takes the breakdown's open-aspect name and node,
                                // including leaves that received no aspect child.
                                foreach (var item2 in nodes)
                                {
                                    item2.ChildNodeOpenAspectName = bd.ChildNodeOpenAspectName;
                                    item2.ChildOpenAspectNode = bd.ChildOpenAspectNode;
                                }

                                // When both breakdowns carry an open aspect node, the later one is
                                // attached under every leaf of the first one's open aspect node.
                                if (granparent.ChildOpenAspectNode != null && bd.ChildOpenAspectNode != null)
                                {
                                    var subleaves = GetLeaves(granparent.ChildOpenAspectNode);
                                    foreach (var leaf in subleaves)
                                        leaf.AddChild(bd.ChildOpenAspectNode);
                                }

                                // Merged breakdowns are collected here and removed from the axis
                                // list only after the walk over the axis ends.
                                breakdownToRemove.Add(bd);
                                // Called on the first breakdown after every merge, so it sees the
                                // newly attached nodes.
                                granparent.HeightBalanceing();
                            }
                        }
                        else granparent = bd;
                    }

                    if (breakdownToRemove.Any())
                    {
                        foreach (var item2 in breakdownToRemove)
                            Bd[item].Remove(item2);
                    }
                }
            }
        }
    }
}
