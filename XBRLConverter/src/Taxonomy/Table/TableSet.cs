/*
 * Wraps one table definition as a table set. The constructor registers the set as a child of the
 * given parent, builds exactly one Table from the same definition, and collects the table
 * resource's Russian labels in the 2008 label role. GetTM then emits a tableSettype that carries
 * those labels and one Table Model table per entry in Tables, in list order.
 */
using System.Collections.Generic;
using XBRLConverter.Utilities;
using XBRLConverter.XML;
using XBRLConverter.XML.xbrl_org_2014_table;
using XBRLConverter.XML.xbrl_org_2014_table_model;

namespace XBRLConverter.Taxonomy.Table
{
    /// <summary>
    /// Описание группы из одной или более таблиц
    /// </summary>
    public class TableSet : IParentChild
    {
        private List<IParentChild> _children = null;

        #region Common_Properties

        private IParentChild _parentNode = null;

        #endregion

        public IParentChild Parent { get { return _parentNode; } set { _parentNode = value; } }

        public List<IParentChild> Children
        {
            get { if (_children == null) _children = new List<IParentChild>(); return _children; }
        }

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
        /// Both lists are created with the object, so Labels and Tables are never null.
        /// </summary>
        private List<Label> _labels = new List<Label>();
        private List<Table> _tables = new List<Table>();

        public TableSet(IInformationProvider taxonomy, XBRLConverter.XML.xbrl_org_2014_table.tabletype tableItem, Resource tableResource, Link tableEnclosingLink, IParentChild parent)
        {
            // The set attaches itself to parent. The table built next is kept in Tables and given
            // this set as parent, but it is not added to Children.
            parent.AddChild(this);
            Table table = new Table(taxonomy, tableItem, tableResource, tableEnclosingLink, this);
            Tables.Add(table);
            // Labels are looked up by the resource's href in language "ru" with the 2008 label
            // role, not the 2003 role used for concept labels.
            var labels = taxonomy.Taxonomy.GetElementLabelByHref(tableResource.href, "ru", "http://www.xbrl.org/2008/role/label");
            foreach (var label in labels)
                Labels.Add(new Label { Value = label });
        }

        public List<Label> Labels
        {
            get { return _labels; }
        }


        public List<Table> Tables
        {
            get { return _tables; }
        }


        /// <summary>
        /// Получение представления в TM
        /// </summary>
        /// <returns></returns>
        public XBRLConverter.XML.xbrl_org_2014_table_model.tableSettype GetTM()
        {
            XBRLConverter.XML.xbrl_org_2014_table_model.tableSettype result = new XBRLConverter.XML.xbrl_org_2014_table_model.tableSettype();
            result.label = Labels.getTMLabels();
            // The array length matches Tables.Count, so index i of the result is the Table Model
            // of Tables[i].
            result.table = new XBRLConverter.XML.xbrl_org_2014_table_model.tabletype[Tables.Count];
            for (int i = 0; i < Tables.Count; i++)
            {
                result.table[i] = Tables[i].GetTM();
            }
            return result;
        }
    }
}
