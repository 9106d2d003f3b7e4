/*
 * Serves formula evaluation with the taxonomy's empty instance document, parameter values and an
 * XPath2 expression factory, and supplies candidate values for open aspects and a sorted list of
 * tables. Taxonomy must be set before any other member is used, because each of them reads it.
 * Parameter values are read from InstanceDocument once and cached until RefreshParameters clears
 * both the stored values and the cache. EvaluateExpression combines the factory, a context built
 * on InstanceDocument and the cached Parameters. GetOpenAspects returns TupleOpenAspectNode
 * entries, each with a new GUID as its id and no parent id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XBRLConverter.Expression;
using XBRLConverter.Taxonomy.Aspect;
using XBRLConverter.XML.www_w3_org_2001_XMLSchema;
using XBRLConverter.XML.xbrl_org_2014_table;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;

namespace XBRLConverter.Taxonomy
{
    /// <summary>
    /// РљР»Р°СЃСЃ, РїСЂРµРґРѕСЃС‚Р°РІР»СЏСЋС‰РёР№ РёРЅС„РѕСЂРјР°С†РёСЋ РґР»СЏ РѕР±СЂР°Р±РѕС‚РєРё С„РѕСЂРјСѓР»
    /// </summary>
    public class InformationProvider : IInformationProvider
    {
        /// <summary>
        /// РўР°РєСЃРѕРЅРѕРјРёСЏ
        /// </summary>
        public ITaxonomyXBRL Taxonomy { get; set; }

        /// <summary>
        /// РџСѓСЃС‚РѕР№ С„Р°Р№Р» РѕС‚С‡РµС‚Р°
        /// </summary>
        public virtual System.Xml.XmlNode InstanceDocument { get { return Taxonomy.EmptyInstanceDocument; } }

        /// <summary>
        /// РћС‡РёС‰Р°РµС‚ РїР°СЂР°РјРµС‚СЂС‹, С‡С‚РѕР±С‹ РїСЂРё СЃР»РµРґСѓСЋС‰РµРј РѕР±СЂР°С‰РµРЅРёРё РѕРЅРё Р±С‹Р»Рё РїРµСЂРµС‡РёС‚Р°РЅС‹
        /// </summary>
        public void RefreshParameters()
        {
            foreach (var parameter in Taxonomy.Parameters)
            {
                // Each taxonomy parameter first clears its value in the instance document.
                // Dropping the cache afterwards makes the next Parameters access build the list
                // again from the cleared state.
                parameter.ClearValue(InstanceDocument);
            }
            _parameters = null;
        }

        /// <summary>
        /// Р’С…РѕРґСЏС‰РёРµ РїР°СЂР°РјРµС‚СЂС‹ С„РѕСЂРјСѓР»
        /// </summary>
        public virtual List<IExpressionVariable> Parameters
        {
            get
            {
                // The list is built only once, from each taxonomy parameter's name and its value
                // in InstanceDocument, and later calls return the same list until
                // RefreshParameters runs.
                if (_parameters == null)
                {
                    _parameters = new List<IExpressionVariable>();
                    foreach (var parameter in Taxonomy.Parameters)
                    {
                        _parameters.Add(new XPath2ExpressionVariable(parameter.Name, parameter.GetValue(InstanceDocument), false));
                    }
                }

                return _parameters;
            }
        }
        private List<IExpressionVariable> _parameters = null;

        /// <summary>
        /// Р¤Р°Р±СЂРёРєР° РІС‹СЂР°Р¶РµРЅРёР№
        /// </summary>
        private XPath2ExpressionFactory ExpressionFactory
        {
            get
            {
                // The factory comes from XPath2ExpressionFactory.Instance. Its Namespaces is set
                // from the taxonomy's namespace manager on first access only.
                if (_expressionFactory == null)
                {
                    _expressionFactory = XPath2ExpressionFactory.Instance;
                    _expressionFactory.Namespaces = Taxonomy.NamsepaceManager;//РџС‹С‚Р°РµРјСЃСЏ СѓРЅР°СЃР»РµРґРѕРІР°С‚СЊСЃСЏ РѕС‚ РЎР°Р·РѕРЅРѕРјРёРё
                }

                return _expressionFactory;
            }
        }
        private XPath2ExpressionFactory _expressionFactory = null;

        /// <summary>
        /// Р’С‹Р·С‹РІР°РµС‚ РІС‹С‡РёСЃР»РµРЅРёРµ С„РѕСЂРјСѓР»С‹ РІ РІС‹СЂР°Р¶РµРЅРёРё
        /// </summary>
        public virtual String EvaluateExpression(string expression)
        {
            // The expression text goes to the factory on every call, and this class keeps no
            // compiled expression.
            IExpression expr = ExpressionFactory.GetExpression(expression);
            return expr.EvaluateExpression<string>(XPath2ExpressionContextFactory.Instance.GetExpressionContext(InstanceDocument), Parameters);
        }

        /// <summary>
        /// Р”РѕСЃС‚Р°РµС‚ СЃРїРёСЃРѕРє РѕС‚РєСЂС‹С‚С‹С… Р°СЃРїРµРєС‚РѕРІ РґР»СЏ Р°СЃРїРµРєС‚Р° Рё РґР»СЏ СЂРѕРґРёС‚РµР»СЊСЃРєРѕРіРѕ СѓР·Р»Р°
        /// </summary>
        /// <param name="aspectName"></param>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        public virtual List<TupleOpenAspectNode> GetOpenAspects(string aspectName, IParentChild parentNode)
        {
            // Concept, entity identifier and unit aspects throw. All other names are treated as
            // periods or dimensions.
            if (aspectName == "concept" || aspectName == "entityIdentifier" ||
                aspectName == "unit") throw new NotImplementedException(String.Format("Не поддерживается {0}", aspectName));

            if (aspectName == "period")
            {
                // The period aspect always offers the same two choices: a duration and an instant.
                // Their bounds are written as quoted string literals, so they are passed as
                // literals in expression syntax.
                AspectPeriodDuration period_1 = new AspectPeriodDuration(this, "'2018-01-01'", "'2018-12-31'");
                AspectPeriodInstant period_2 = new AspectPeriodInstant(this, "'2017-12-31'");

                return new List<TupleOpenAspectNode>() { new TupleOpenAspectNode(new AspectPeriod(this, period_1), Guid.NewGuid().ToString(), null, false), new TupleOpenAspectNode(new AspectPeriod(this, period_2), Guid.NewGuid().ToString(), null, false) };
            }
            else
            {
                // Every other aspect name is parsed as a qualified name and looked up as the
                // dimension concept in the taxonomy.
                System.Xml.XmlQualifiedName qname = GetQnameFromString(aspectName);

                IConcept dimensionConcept = Taxonomy.GetConceptByQname(qname);

                // A non-empty TypedDomainRef marks a typed dimension. Only one node is returned
                // for it, whose value is an element named after the domain concept, holding the
                // text "test".
                if (dimensionConcept.TypedDomainRef != null && !dimensionConcept.TypedDomainRef.Equals(String.Empty))
                {
                    List<TupleOpenAspectNode> lstResult = new List<TupleOpenAspectNode>();

                    var doc = new System.Xml.XmlDocument();

                    List<IHrefElement> elements = Taxonomy.GetElementByHref(dimensionConcept.TypedDomainRef);

                    System.Xml.XmlQualifiedName qn = null;

                    // The first Concept among the elements the domain reference points to gives
                    // the element's name. Other element kinds are skipped.
                    foreach (IHrefElement element in elements)
                    {
                        Concept el = element as Concept;
                        if (el != null)
                        {
                            qn = el.Qname;
                            break;
                        }
                    }

                    // If no Concept is found there is no name to build the value with, so the
                    // method throws.
                    if (qn == null)
                        throw new Exception(String.Format("Не найдено имя элемента для домена {0}", dimensionConcept.TypedDomainRef));

                    var element_ = doc.CreateElement(qn.Name, qn.Namespace);
                    element_.AppendChild(doc.CreateTextNode("test"));

                    lstResult.Add(new TupleOpenAspectNode(new AspectTypedDimension(this, qname, false, element_, null), Guid.NewGuid().ToString(), null, false));

                    return lstResult;
                }
                else
                {
                    // For an explicit dimension the code searches the definition links of every
                    // role for locators of the dimension concept. From each one it follows
                    // dimension-domain arcs to domain locators, then domain-member arcs one level
                    // down to member concepts.
                    List<TupleOpenAspectNode> lstResult = new List<TupleOpenAspectNode>();

                    bool isMember = false;
                    foreach (var role in Taxonomy.LinksByRole.Keys)
                    {
                        foreach (Link link in Taxonomy.GetTaxonomyLinkByRole(role).Where(p => p.link is XBRLConverter.XML.www_xbrl_org_2003_linkbase.definitionLink))
                        {
                            // Locators are matched by the dimension concept's href inside the
                            // current link only.
                            List<Locator> locators = Taxonomy.GetLocatorByHref(link, dimensionConcept.href);
                            if (locators.Any())
                            {
                                foreach (Locator startingLocator in locators)
                                {

                                    List<Arc> arcs = Taxonomy.GetArcByStartLabel(link, startingLocator.label);
                                    if (arcs != null && arcs.Any())
                                    {
                                        IEnumerable<Arc> arcsDomain = arcs.Where(p => p.arcrole == @"http://xbrl.org/int/dim/arcrole/dimension-domain");
                                        foreach (var arcDomain in arcsDomain)
                                        {
                                            List<ILabeledElement> labeledElementsDm = Taxonomy.GetElementByLabelInsideLink(link, arcDomain.to);
                                            foreach (var lEdm in labeledElementsDm)
                                            {
                                                Locator locatorDm = lEdm as Locator;
                                                if (locatorDm != null)
                                                {
                                                    List<Arc> arcsDm = Taxonomy.GetArcByStartLabel(link, locatorDm.label);
                                                    if (arcsDm != null && arcsDm.Any())
                                                    {
                                                        IEnumerable<Arc> arcsM = arcsDm.Where(p => p.arcrole == @"http://xbrl.org/int/dim/arcrole/domain-member");
                                                        foreach (var arcM in arcsM)
                                                        {
                                                            List<IElement> elementsM = Taxonomy.GetElementByLabel(link, arcM.to);

                                                            foreach (var ElM in elementsM)
                                                            {
                                                                Concept concept = ElM as Concept;
                                                                if (concept != null)
                                                                {
                                                                    lstResult.Add(new TupleOpenAspectNode(new AspectExplicitDimension(this, qname, false, concept.Qname, null), Guid.NewGuid().ToString(), null, false));
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A domain locator with no outgoing arcs adds the
                                                        // domain concept itself as the only member.
                                                        List<IHrefElement> elements = Taxonomy.GetElementByHref(locatorDm.href);
                                                        foreach (IHrefElement element in elements)
                                                        {
                                                            Concept concept = element as Concept;
                                                            if (concept != null)
                                                            {
                                                                lstResult.Add(new TupleOpenAspectNode(new AspectExplicitDimension(this, qname, false, concept.Qname, null), Guid.NewGuid().ToString(), null, false));
                                                            }
                                                        }
                                                    }

                                                    // This is set once any domain locator has been
                                                    // handled. The breaks below then stop the search
                                                    // after the current starting locator, so only the
                                                    // first matching link is used, in the order the role
                                                    // keys enumerate.
                                                    isMember = true;
                                                }
                                            }
                                        }
                                    }

                                    if (isMember)
                                    {
                                        break;
                                    }
                                }

                                if (isMember)
                                {
                                    break;
                                }
                            }

                            if (isMember)
                            {
                                break;
                            }
                        }

                        if (isMember)
                        {
                            break;
                        }
                    }

                    return lstResult;
                }
            }
        }

        /// <summary>
        /// РџРѕР»СѓС‡Р°РµС‚ QName РёР· СЃС‚СЂРѕРєРѕРІРѕРіРѕ РїСЂРµРґСЃС‚Р°РІР»РµРЅРёСЏ
        /// </summary>
        /// <param name="aspectNameString"></param>
        /// <returns></returns>
        internal static System.Xml.XmlQualifiedName GetQnameFromString(string aspectNameString)
        {
            // The text is split at its last colon. For "a:b:c", Name is "c" and the text before
            // it, "a:b", is passed as the namespace argument. Text without a colon gives a name
            // with an empty namespace.
            System.Xml.XmlQualifiedName result = null;
            if (aspectNameString.Contains(":")) {
                string[] aspectNameSplit = aspectNameString.Split(':');
                string nameValue = aspectNameSplit[aspectNameSplit.Length - 1];
                // The length taken is the full length minus the name's length minus 1 for the
                // colon. For "dim:Axis" that is 8 − 4 − 1 = 3, which gives "dim".
                string nameSpace = aspectNameString.Substring(0, aspectNameString.Length - nameValue.Length - 1);
                result = new System.Xml.XmlQualifiedName(nameValue, nameSpace);
            } else
                result = new System.Xml.XmlQualifiedName(aspectNameString);
            return result;
        }

        /// <summary>
        /// РЎРїРёСЃРѕРє С‚Р°Р±Р»РёС†
        /// </summary>
        public virtual List<Tuple<string, string>> ListTables
        {
            get
            {
                // The table list is built once and then kept for the object's lifetime.
                if (_listTables != null) return _listTables;

                List<Tuple<string, string>> _listTablesTemp = new List<Tuple<string, string>>();

                var tables = Taxonomy.FindElementsOfType<XBRLConverter.XML.xbrl_org_2014_table.tabletype>(Taxonomy.Links);
                foreach (var table in tables)
                {
                    // Tables whose element does not implement IHrefElement have no href to look up
                    // a label, so they are left out.
                    IHrefElement element = table.Item2.Item1 as IHrefElement;
                    if (element != null)
                    {
                        // The table's name is the first Russian standard label of its element. If
                        // there is none, the name is built as role#id, for example "r#t1" for role
                        // "r" and table id "t1".
                        string tableName = Taxonomy.GetElementLabelByHref(element.href, "ru", "http://www.xbrl.org/2008/role/label").FirstOrDefault();
                        string role = table.Item2.Item2.role;
                        _listTablesTemp.Add(Tuple.Create<string, string>(role, tableName ?? string.Format("{0}#{1}", role, table.Item1.id)));
                    }
                }

                // The pairs (role, name) are sorted by name with the default string comparer.
                _listTables = _listTablesTemp.OrderBy(p => p.Item2).ToList();

                return _listTables;
            }
        }
        private List<Tuple<string, string>> _listTables = null;
    }
}
