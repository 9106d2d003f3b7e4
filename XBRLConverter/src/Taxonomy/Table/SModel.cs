using System;
using System.Collections.Generic;
using System.Linq;
using XBRLConverter.XML;
using XBRLConverter.XML.xbrl_org_2014_table;
using XBRLConverter.XML.xbrl_org_2014_table_model;

namespace XBRLConverter.Taxonomy.Table
{
    /// <summary>
    /// Объект-сериализатор таблиц
    /// </summary>
    /// <remarks>
    /// Класс должен уметь заполнять какую-то модель Taxonomy Description,
    /// чтобы затем сделать её экземпляром и сложить в файл. Для этого нам
    /// нужно получить все необходимые данные, как из мета-определения
    /// таблицы, пришедший по ссылке roleURI, так и взять данные из фактов,
    /// присутствующих в инфо-процессоре.
    /// Таким образом, первым делом мы должны найти описание таблицы по
    /// ссылке, обработать структуру дерева элементов, что бы валидировать
    /// набор мета-данных и разработать алгоритм для движка XPathEngine,
    /// который позволит делать выборку данных.
    /// </remarks>
    public class SModel : IParentChild
    {
        /// <summary>
        /// Объект, умеющий работать с фактами документа
        /// </summary>
        private IInformationProvider _informationProvider;

        private IParentChild _parentNode = null;
        private List<IParentChild> _children = null;

        /// <summary>
        /// Объект, умеющий работать с описанием таксономии и вытаскивать из нее объекты и данные
        /// </summary>
        private ITaxonomyXBRL _taxonomy;

        /// <summary>
        /// Спсиок описаний таблиц, полученных из ссылки
        /// </summary>
        private List<TableSet> _tableSets;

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
        
        public void RemoveChild(IParentChild newChild)
        {
            Children.Remove(newChild);
            newChild.Parent = null;
        }

        /// <summary>
        /// Сериализатор
        /// </summary>
        /// <param name="taxonomy"></param>
        /// <param name="roleUri"></param>
        public SModel(IInformationProvider taxonomy, string roleUri, List<Parameter> parameters = null)
        {
            _informationProvider = taxonomy;
            _taxonomy = taxonomy.Taxonomy;

            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    var tp = taxonomy.Taxonomy.GetParameterByQname(parameter.Name);
                    tp?.SetValue(parameter.GetValue(null), null);
                }
            }

            _tableSets = new List<TableSet>();

            // A role with no links or no table elements throws ArgumentException, so a built
            // SModel always has at least one table set.
            List<Link> linkCollection = _taxonomy.GetTaxonomyLinkByRole(roleUri);

            if (linkCollection == null || !linkCollection.Any())
                throw new ArgumentException(string.Format("Роль {0} не содержит описания таблиц.", roleUri));
            var tableItems = _taxonomy.FindElementsOfType<XBRLConverter.XML.xbrl_org_2014_table.tabletype>(linkCollection);

            if (!tableItems.Any())
                throw new ArgumentException(string.Format("Роль {0} не содержит описания таблиц.", roleUri));

            // Each table element found becomes its own TableSet holding a single Table.
            foreach (var item in tableItems)
            {
                XBRLConverter.XML.xbrl_org_2014_table.tabletype tableItem = item.Item1;
                Resource tableResource = item.Item2.Item1 as Resource;
                Link tableEnclosingLink = item.Item2.Item2;
                TableSet tableSet = new TableSet(taxonomy, tableItem, tableResource, tableEnclosingLink, this);
                _tableSets.Add(tableSet);
            }
        }

        /// <summary>
        /// Получение модели, представленной согласно Table Model в интуитивно понятном виде.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Строим по сформированной таблице.
        /// </remarks>
        public tableModel GetTM()
        {
            tableModel result = new tableModel();

            // With no table sets, tableSet stays null instead of an empty array.
            if (_tableSets.Count > 0)
            {
                result.tableSet = new XBRLConverter.XML.xbrl_org_2014_table_model.tableSettype[_tableSets.Count];
                for (int i = 0; i < _tableSets.Count; i++)
                {
                    result.tableSet[i] = _tableSets[i].GetTM();
                }
            }

            return result;
        }

        /// <summary>
        /// Получение спсика всех открытых узлов аспектов на указанной оси
        /// </summary>
        /// <param name="axis"></param>
        /// <returns></returns>
        public List<AspectNode> GetListOpenAspectNodes(Axis axis)
        {
            var result = new List<AspectNode>();
            foreach (var tableSet in _tableSets)
            {
                foreach (var table in tableSet.Tables)
                {
                    foreach (var bd in table.Bd[axis])
                    {
                        if (bd.ChildOpenAspectNode != null)
                        {
                            result.Add(bd.ChildOpenAspectNode);
                        }
                        else
                        {
                            var children = GetListOpenAspectNodes(bd);
                            if (children.Any())
                                result.AddRange(children);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only children that implement IChildNodeOpenAspect are looked at or descended into; other
        /// children and their subtrees are skipped.
        /// </summary>
        public List<AspectNode> GetListOpenAspectNodes(IParentChild start)
        {
            var result = new List<AspectNode>();
            foreach (var child in start.Children)
            {
                var child2 = child as IChildNodeOpenAspect;
                if (child2 != null)
                {
                    if (child2.ChildOpenAspectNode != null)
                        result.Add(child2.ChildOpenAspectNode);
                    else
                    {
                        var children = GetListOpenAspectNodes(child);
                        if (children.Any())
                            result.AddRange(children);
                    }
                }
            }
            return result;
        }
    }
}
