using Microsoft.Practices.ServiceLocation;
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Saxon.Api;
using ZALRELIN.Tapioca.Instance;
using ZALRELIN.Tapioca.Linkbase;
using ZALRELIN.Tapioca.Taxonomy;
using ZALRELIN.Tapioca.Utilities;
using ZALRELIN.Tapioca.XbrlDimension;
using ZALRELIN.Tapioca.Formula.Filters;
using Arc = ZALRELIN.Tapioca.Linkbase.Arc;
using Linkbase = ZALRELIN.Tapioca.Linkbase;
using Concept = ZALRELIN.Tapioca.Taxonomy.Concept;
using ZALRELIN.Tapioca.Formula.Utilities;
using log4net;
using System.Reflection;

namespace ZALRELIN.Tapioca.Formula
{
	/// <summary>
	/// Представляет совокупность объявлений:
	/// формул, утверждений (normative и unsatisfied), переменных (фактовых и общих) (см. п. 2.2 спецификации)
	/// </summary>
	public class VariableSet : FormulaResource
	{
		/// <summary>
		/// Объект DTS
		/// </summary>
		internal static DTS dts;
		/// <summary>
		/// Компилятор выражений XPath 2.0.
		/// </summary>
		internal XPathCompiler compiler;
		/// <summary>
		/// Значения параметров, связанных с набором переменных.
		/// </summary>
		internal Dictionary<string, string> parameterDictionary;
		/// <summary>
		/// Граф зависимостей переменных набора.
		/// </summary>
		internal Graph dependencyGraph;
		internal Dictionary<string, List<FactItem>> variableItems;
		internal Dictionary<int, string> variableItemsEvaluationOrders;
		/// <summary>
		/// The order of names here gives the position of each variable's fact in a cartesian
		/// product row.
		/// </summary>
		internal List<string> variableNamesAsItem;
		internal List<FactItemDimension>[] axisUniverseImplicit;
		internal FactVariableCombinationData[] solitaryFactVariable;
		internal List<List<FactItem>> variableAsItem;
		/// <summary>
		/// A cache of pair matches: outer key and inner key are each a fact key plus a fact
		/// variable id.
		/// </summary>
		internal Dictionary<string, Dictionary<string, bool>> PairsFactsSuitableDict;
		internal Dictionary<string, List<List<FactItem>>> variableSequences;
		internal Dictionary<int, string> variableSequencesEvaluationOrders;
		internal Dictionary<string, List<FactItem>> variableAsSequenceEntries;
		/// <summary>
		/// Пространства имен набора переменных (префикс - URI).
		/// </summary>
		internal Dictionary<string, string> namespaces = new Dictionary<string, string>();
		/// <summary>
		/// Формула: максимальное число возможных проверок утверждений, удовлетворенных данными в документе.
		/// </summary>
		protected int assertionsSatisfied;
		/// <summary>
		/// Формула: число невыполненных проверок утверждений, удовлетворенных данными в документе.
		/// </summary>
		protected int assertionsNotSatisfied;
		/// <summary>
		/// Формула: сообщение в случае истинности или ложности вычисляемого правила (XPath 2.0).
		/// </summary>
		protected string message;
		/// <summary>
		/// Аспектная модель набора переменных: измерительная модель или
		/// неизмерительная модель. Аспекты - это части понятий (например, признак "единица измерения"
		/// понятия "Факт"). См.: http://www.xbrl.org/Specification/Aspect-Model/PWD-2007-02-05/Aspect-Model-PWD-2007-02-05.htm
		/// </summary>
		private string aspectModel;
		/// <summary>
		/// Если true, то случай неявного сопоставления переменных формул XBRL.
		/// </summary>
		private bool implicitFiltering;
		/// <summary>
		/// Предусловие для вычисления утверждения.
		/// </summary>
		private Precondition precondition;
		/// <summary>
		/// Расширенная связь, содержащая дугу набора переменных.
		/// </summary>
		internal ExtendedLink parent;
		internal bool flagVariableResolved;
		internal XElement linkedVariable;
		private static Dictionary<string, Dimension> Dict_Dim_Defaul;
		private static Dictionary<string, Concept> Dict_Concept;
		private static Dictionary<string, Inheritance> Dict_Inher;
		private static DTS Dict_Dts;
		/// <summary>
		/// Хранит имя набора переменных.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Однозначный идентификатор дуги, соединяющей две переменных набора.
		/// </summary>
		public string From { get; set; }
		/// <summary>
		/// Однозначный идентификатор дуги, соединяющей две переменных набора.
		/// </summary>
		public string To { get; set; }
		/// <summary>
		/// Хранит все объявления параметров набора.
		/// </summary>
		public List<Parameter> Parameters { get; set; }
		/// <summary>
		/// Хранит все объявления фактовых переменных набора.
		/// </summary>
		public List<FactVariable> FactVariables { get; set; }
		/// <summary>
		/// Хранит все объявления общих переменных набора.
		/// </summary>
		public List<GeneralVariable> GeneralVariables { get; set; }
		/// <summary>
		/// Хранит все объявления дуги, группирующие переменные набора.
		/// </summary>
		public List<VariableSet> VariableSetArcs { get; set; }
		/// <summary>
		/// Хранит все групповые фильтры переменных набора.
		/// </summary>
		public List<Filter> GroupFilters { get; set; }
		public Resource LabelAssertion { get; set; }
		/// <summary>
		/// Хранит вычисленные значения общих переменных.
		/// </summary>
		protected readonly Dictionary<string, XdmValue> gVCurrentEvaluationList = new Dictionary<string, XdmValue>();
		internal string nsvariable = "http://xbrl.org/2008/formula/conformance/variable";
		private XNamespace xbrldi = "http://xbrl.org/2006/xbrldi";
		internal List<List<FactItem>> sequencesConceptRelationFilter = new List<List<FactItem>>();

		public string Message
		{
			get { return message; }
			set { message = value; }
		}
		/// <summary>
		/// Получает или задает аспектную модель набора переменных: измерительная модель или
		/// неизмерительная модель. Аспекты - это части понятий (например, признак "единица измерения"
		/// понятия "Факт"). См.: http://www.xbrl.org/Specification/Aspect-Model/PWD-2007-02-05/Aspect-Model-PWD-2007-02-05.htm
		/// </summary>
		public string AspectModel
		{
			get { return aspectModel; }
			set
			{
				aspectModel = value;
				// Any value other than "dimensional" or "non-dimensional" leaves both flags false.
				// Matching then compares neither scenario, segment nor dimensions.
				IsAspectModelDimensional = aspectModel == "dimensional";
				IsAspectModelNonDimensional = aspectModel == "non-dimensional";
			}
		}

		/// <summary>
		/// Получает измерительную аспектную модель.
		/// </summary>
		public bool IsAspectModelDimensional
		{
			get;
			protected set;
		}

		/// <summary>
		/// Получает неизмерительную аспектную модель.
		/// </summary>
		public bool IsAspectModelNonDimensional
		{
			get;
			protected set;
		}

		/// <summary>
		/// Если true, то случай неявного сопоставления переменных формул XBRL.
		/// </summary>
		public bool ImplicitFiltering
		{
			get { return implicitFiltering; }
			set { implicitFiltering = value; }
		}

		/// <summary>
		/// Получает или задает предусловие для вычисления утверждения.
		/// </summary>
		public Precondition Precondition
		{
			get { return precondition; }
			set { precondition = value; }
		}

		/// <summary>
		/// Прямой доступ к объявлениям в linkbase: формул, общих и фактовых переменных, утверждений (независимо от порядка объявления в формуле).
		/// </summary>
		public XElement Variable
		{
			get
			{
				return GetVariable();
			}
		}

		/// <summary>
		/// Находит объявление, на которое указывает дуга набора переменных, и запоминает его.
		/// </summary>
		internal XElement GetVariable()
		{
			// Resolution runs at most once per object when an extended link is found. The flag is
			// set even when nothing matched, so a failed lookup keeps returning null without
			// searching again.
			if (!flagVariableResolved)
			{
				// Without a parent link, the first extended link in the DTS whose role equals
				// _genLink is used. FirstOrDefault on the documents gives null when none exists,
				// and the following member access then throws.
				var extendedLink = parent ?? dts.LinkbaseDocuments
					.FirstOrDefault(lbd => lbd.ExtendedLinks.Any(el => el.ExtendedLinkRole.Equals(_genLink)))
					.ExtendedLinks.FirstOrDefault(el => el.ExtendedLinkRole.Equals(_genLink));
				if (extendedLink != null)
				{
					var resource = extendedLink.Resources.FirstOrDefault(res => res.Label == To);
					linkedVariable = resource?.ResourceXElement;
					flagVariableResolved = linkedVariable != null;
					if (!flagVariableResolved)
					{
						var locator = extendedLink.Locators.FirstOrDefault(loc => loc.Label == To);
						if (locator != null)
						{
							// The resource id is the text after "#": "file.xml#v1" gives "v1".
							// Without "#", IndexOf returns -1, so the whole Href is used.
							var resourceId = locator.Href?.Substring(locator.Href.IndexOf("#") + 1);
							foreach (var link in extendedLink.ParentDocument.ExtendedLinks)
							{
								foreach (var linkResource in link.Resources)
								{
									// A match ends only the inner loop. The remaining links are
									// still scanned, and a later resource with the same id
									// replaces linkedVariable.
									if (linkResource.Id.Equals(resourceId))
									{
										linkedVariable = linkResource.ResourceXElement;
										break;
									}
								}
							}
						}
					}
					flagVariableResolved = true;
				}
			}
			return linkedVariable;
		}

		/// <summary>
		/// Инициализирует объект VariableSet с параметрами по умолчанию (из Arc).
		/// </summary>
		/// <param name="arc"> Дуга, соединяющая любые формулы, переменные и утверждения. </param>
		/// <param name="_dts"> Объект dts. </param>
		public VariableSet(Arc arc, DTS _dts)
			: base(arc)
		{
			// The DTS is held in a static field, so every constructor overwrites it for all
			// instances. Every VariableSet, including ones built earlier, then evaluates against
			// the DTS passed most recently.
			dts = _dts;
			compiler = dts.DtsProcessor.NewXPathCompiler();
			Parameters = new List<Parameter>();
			FactVariables = new List<FactVariable>();
			GeneralVariables = new List<GeneralVariable>();
			VariableSetArcs = new List<VariableSet>();
			GroupFilters = new List<Filter>();
			_genLink = arc.ExtendedLinkParent.ExtendedLinkRole.ToString();
			From = arc.FromId;
			To = arc.ToId;
			var name = arc.ArcElement.Attribute("name");
			Name = name?.Value;
			parent = arc.ExtendedLinkParent;
		}
		/// <summary>
		/// Инициализирует объект VariableSet с параметрами по умолчанию (Resource).
		/// </summary>
		internal VariableSet(Resource resource, Dictionary<string, string> namespaces, DTS _dts)
			: base(resource)
		{
			dts = _dts;
			// Only this constructor creates the dictionaries and lists used during evaluation; the
			// other constructors leave them null.
			compiler = dts.DtsProcessor.NewXPathCompiler();
			this.namespaces = namespaces;
			Parameters = new List<Parameter>();
			FactVariables = new List<FactVariable>();
			GeneralVariables = new List<GeneralVariable>();
			VariableSetArcs = new List<VariableSet>();
			GroupFilters = new List<Filter>();
			parameterDictionary = new Dictionary<string, string>();
			variableSequences = new Dictionary<string, List<List<FactItem>>>();
			variableSequencesEvaluationOrders = new Dictionary<int, string>();
			variableAsSequenceEntries = new Dictionary<string, List<FactItem>>();
			variableItems = new Dictionary<string, List<FactItem>>();
			variableItemsEvaluationOrders = new Dictionary<int, string>();
			variableNamesAsItem = new List<string>();
			variableAsItem = new List<List<FactItem>>();
		}
		/// <summary>
		/// Инициализирует объект VariableSet с параметрами по умолчанию (вызывается из FormulaProcessor).
		/// </summary>
		internal VariableSet(DTS _dts)
		{
			// Only the DTS and compiler are set; every collection stays null until assigned.
			dts = _dts;
			compiler = dts.DtsProcessor.NewXPathCompiler();
		}
		/// <summary>
		/// Добавляет покрываемые аспекты фактовой переменной.
		/// </summary>
		/// <param name="factVariable"> Объект, соответствующий узлу factVariable. </param>
		/// <param name="arc"> Дуга, соединяющая две переменных. </param>
		public static void AddCoveredAspect(FactVariable factVariable, Arc arc)
		{
			// xlink:label спецификация pdf п. 5.5.3.9.3.2 стр. 83.
			var resourceCollection = GetResources(arc.ToId, arc.ExtendedLinkParent);

			// The cover attribute must be present: converting a missing attribute to a
			// non-nullable bool throws.
			if ((bool)arc.ArcElement.Attribute("cover"))
				foreach (var source in resourceCollection)
				{
					factVariable.CoveredAspects.Add(source.LocalName);
				}
		}
		/// <summary>
		/// Извлекает объявления ресурсов в график, адресуемого параметром resourceLabel.
		/// </summary>
		/// <param name="resourceLabel"> "Имя" ресурса. </param>
		/// <param name="extendedLinkParent"> extended link. </param>
		/// <returns> Объявления ресурсов в график, адресуемого параметром resourceLabel. </returns>
		protected static List<Resource> GetResources(string resourceLabel, ExtendedLink extendedLinkParent)
		{
			return GetResources(resourceLabel, extendedLinkParent, null);
		}

		/// <summary>
		/// Извлекает объявления ресурсов в график, адресуемого параметром resourceLabel, но только в определенном группе.
		/// </summary>
		/// <param name="resourceLabel"> "Имя" ресурса. </param>
		/// <param name="extendedLinkParent"> extended link. </param>
		/// <param name="genLink"> Роль расширенной связи. Группа, к которой принадлежит объявление. </param>
		/// <returns> Объявления ресурсов в график, адресуемого параметром resourceLabel, но только в определенном группе. </returns>
		protected static List<Resource> GetResources(string resourceLabel, ExtendedLink extendedLinkParent, string genLink)
		{
			var setResources = new List<Resource>();

			foreach (var node in extendedLinkParent.ParentDocument.ExtendedLinks)
			{
				// A null or blank role searches every extended link in the document.
				if (string.IsNullOrWhiteSpace(genLink) || node.ExtendedLinkRole.ToString() == genLink)
				{
					List<Resource> resources = null;
					node.DictResource.TryGetValue(resourceLabel, out resources);
					if (resources != null)
					{
						foreach (var res in resources)
						{
							setResources.Add(res);
						}
					}
				}
			}
			return setResources;
		}

		/// <summary>
		/// Извлекает объявления ресурсов, вычисляя источники, адресуемые локаторами в extended link.
		/// </summary>
		/// <param name="locators"> Объявления локаторов. </param>
		/// <param name="parent"> extended link. </param>
		/// <returns> Объявления ресурсов, вычисляя источники, адресуемые локаторами в extended link. </returns>
		protected List<Resource> GetResolvedResources(List<Locator> locators, ExtendedLink parent)
		{
			// получим ресурсы	

			var setResources = new List<Resource>();
			if (locators != null)
			{
				foreach (var locator in locators)
				{
					// A locator without a document part points into the parent document. Otherwise
					// the linkbase is found by file name alone.
					var documentName = Path.GetFileName(locator.HrefDocumentUri ?? "");
					var fileNameLinkbaseDocument = string.IsNullOrWhiteSpace(documentName) ? parent.ParentDocument : parent.ParentDocument.Dts.LinkbaseDocuments.FirstOrDefault(doc => doc.FileName.Equals(documentName));
					//getting id after # symbol
					var resourceId = locator.HrefResourceId;

					foreach (var link in fileNameLinkbaseDocument.ExtendedLinks)
					{
						foreach (var resource in link.Resources)
						{
							if (resource.Id.Equals(resourceId))
							{
								setResources.Add(resource);
							}
						}
					}
				}
			}
			return setResources;
		}

		/// <summary>
		/// Задает контекст для оценения выражений XPath 2.0. Таким образом, пользователь
		/// получает возможность вычислять выражения XPath 2.0 от дочерних элементов данного узла
		/// в контексте его родителя.
		/// </summary>
		/// <param name="processor"> Процессор Saxon. </param>
		/// <param name="selector"> Оценщик выражений XPath 2.0. </param>
		/// <param name="contextItem"> Элемент контекста XPath 2.0. </param>
		internal void SetContextItem(Processor processor, XPathSelector selector, XmlNode contextItem)
		{
			XdmNode cItem = null;

			if (dts.Instance != null)
			{
				// The context item is the first child of the built document, the root element, not
				// the document node. Without an instance, an empty "xbrl" element is used so that
				// expressions still have a context.
				cItem = processor.NewDocumentBuilder().Build(contextItem);

				XdmNode cItem1 = cItem.EnumerateAxis(XdmAxis.Child).GetFirst<XdmNode>();
				selector.ContextItem = cItem1;
				return;
			}

			var doc = new XmlDocument();
			var elem = doc.CreateElement("xbrl");
			cItem = processor.NewDocumentBuilder().Build(elem);
			selector.ContextItem = cItem;
		}
		/// <summary>
		/// Эта часть спецификации не определена в спецификации XBRL 2.0 (задает контекст для оценения выражений XPath 2.0).
		/// </summary>
		/// <param name="selector"> Оценщик выражений XPath 2.0. </param>
		/// <param name="contextItem"> Элемент контекста XPath 2.0. </param>
		protected void SetContextItemAllDoc(XPathSelector selector, XmlNode contextItem)
		{
			XdmNode cItem = null;

			if (dts.Instance != null)
			{
				// The built document is cached on the DTS at the first call and reused afterwards.
				// Changes made to the instance after that call are not seen.
				if (dts.XBRLAllDoc == null)
				{
					cItem = dts.DtsProcessor.NewDocumentBuilder().Build(contextItem);
					XdmNode cItem1 = cItem.EnumerateAxis(XdmAxis.Child).GetFirst<XdmNode>();
					dts.XBRLAllDoc = cItem1;
					selector.ContextItem = cItem1;
				}
				else
					selector.ContextItem = dts.XBRLAllDoc;
				return;
			}

			var doc = new XmlDocument();
			var elem = doc.CreateElement("xbrl");
			cItem = dts.DtsProcessor.NewDocumentBuilder().Build(elem);
			selector.ContextItem = cItem;
		}
		/// <summary>
		/// Фильтрует список фактов документа (thisXDocument) согласно правилам данного фильтра.
		/// </summary>
		/// <param name="variableSet"> variableSetType. </param>
		/// <param name="factVariable"> Объект VariableFact. </param>
		/// <param name="itemsToFilter"> Список фактов документа. </param>
		/// <returns> Согласованный список фактов документа. </returns>
		internal List<FactItem> FilteringFacts(VariableSet variableSet, FactVariable factVariable, List<FactItem> itemsToFilter)
		{
			// Filters run in declaration order, each one narrowing the output of the previous one.
			foreach (var filter in factVariable.Filters)
			{

				itemsToFilter = filter.EvaluateFilter(variableSet, itemsToFilter, dts, new EvaluateFilterParameter());
				if (filter.Cover)
				{
					var xasistag = filter as ExplicitDimensionFilter;
					if (xasistag != null)
						factVariable.coveredDimensions.Add(xasistag.Dimension);
					else
					{
						var typegFilter = filter as TypedDimensionFilter;
						if (typegFilter != null)
							factVariable.coveredDimensions.Add(typegFilter.Dimension);
						else
						{
							var matchDimFilter = filter as MatchDimensionFilter;
							if (matchDimFilter != null)
								factVariable.coveredDimensions.Add(matchDimFilter.Dimension);
							else if (filter is BooleanFilter)
							{
								// Only direct subfilters of a boolean filter add covered
								// dimensions; nested boolean filters are not searched.
								foreach (var filBoolean in ((BooleanFilter)filter).SubFilters)
								{
									if (filBoolean is ExplicitDimensionFilter)
										factVariable.coveredDimensions.Add(((ExplicitDimensionFilter)filBoolean).Dimension);
									else if (filBoolean is TypedDimensionFilter)
										factVariable.coveredDimensions.Add(((TypedDimensionFilter)filBoolean).Dimension);
									else if (filBoolean is MatchDimensionFilter)
										factVariable.coveredDimensions.Add(((MatchDimensionFilter)filBoolean).Dimension);
								}
							}
						}
					}

				}
			}
			return itemsToFilter;
		}

		/// <summary>
		/// Для неявной фильтрации. Полностью получает список всех фактов документа (thisXDocument),
		/// приведенных к типу FactItem.
		/// </summary>
		/// <param name="facts"> Список всех фактов документа (thisXDocument). </param>
		/// <returns> Список фактов документа, приведенных к типу FactItem. </returns>
		protected List<FactItem> GetItems(List<Fact> facts)
		{
			var listFactItems = new List<FactItem>();
			// The "as" cast keeps facts that are not FactItem as null entries, so the result has
			// the same length as the input.
			listFactItems.AddRange(facts.Select(fct => fct as FactItem));
			return listFactItems;
		}

		/// <summary>
		/// Объявляет переменные XPath 2.0 компилятора для использования селекторами.
		/// </summary>
		/// <param name="compiler"> Компилятор выражений XPath 2.0 селектора. </param>
		internal void DeclareVariables(VariableSet variableSetType, XPathCompiler compiler)
		{
			// Every arc's Variable is resolved here, and every prefixed name must have its prefix
			// in namespaces, otherwise the lookup throws.
			foreach (var namespace1 in namespaces.Keys)
				compiler.DeclareNamespace(namespace1, namespaces[namespace1]);

			foreach (var variableSetArc in variableSetType.VariableSetArcs)
			{
				if (variableSetArc.Variable.Name.LocalName.Equals("factVariable") || variableSetArc.Variable.Name.LocalName.Equals("generalVariable") || variableSetArc.Variable.Name.LocalName.Equals("parameter"))
				{
					var prefixVariableName1 = variableSetArc.Name.GetPrefix();
					if (prefixVariableName1.Length > 0)
						compiler.DeclareVariable(new QName(namespaces[prefixVariableName1], variableSetArc.Name));
					else
						compiler.DeclareVariable(new QName(variableSetArc.Name));
				}
			}
		}

		/// <summary>
		/// Объявляет свойства пространства имен XPath 2.0 компилятору для использования селекторами.
		/// </summary>
		/// <param name="compiler"> Компилятор выражений XPath 2.0 селектора. </param>
		internal void DeclareParameters(VariableSet variableSetType, XPathCompiler compiler)
		{
			foreach (var namespace1 in namespaces.Keys)
				compiler.DeclareNamespace(namespace1, namespaces[namespace1]);

			foreach (var variableSetArc in variableSetType.VariableSetArcs.Where(vst => vst.Variable.Name.LocalName.Equals("parameter")))
			{
				var prefixVariableName = variableSetArc.Name.GetPrefix();
				if (prefixVariableName.Length > 0)
					compiler.DeclareVariable(new QName(namespaces[prefixVariableName], variableSetArc.Name));
				else
					compiler.DeclareVariable(new QName(variableSetArc.Name));
			}
		}

		/// <summary>
		/// Получает объявление переменной, адресуемое "именем" variable (равным значению атрибута name дуги),
		/// по ссылке, имеющейся в объявлении дуги.
		/// </summary>
		/// <param name="name"> "Имя" дуги. </param>
		/// <param name="assertionOrFormula"> Набор переменных, представленный в формуле или утверждении. </param>
		/// <returns> Объявление переменной, адресуемое "именем" variable. </returns>
		internal Variable GetVariable(string name, VariableSet assertionOrFormula)
		{
			foreach (var variableSetArc in assertionOrFormula.VariableSetArcs)
			{
				if (name.Equals(variableSetArc.Name))
				{
					// Fact variables are searched before general variables, so a fact variable
					// wins when both carry the arc's label.
					foreach (var factVariable in assertionOrFormula.FactVariables)
					{
						if (factVariable.Label.Equals(variableSetArc.To))
							return factVariable;
					}
					foreach (var generalVariable in assertionOrFormula.GeneralVariables)
					{
						if (generalVariable.Label.Equals(variableSetArc.To))
							return generalVariable;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// См. GetVariable()
		/// </summary>
		internal FactVariable GetFactVariable(string name, VariableSet assertionOrFormula)
		{
			foreach (var variableSetArc in assertionOrFormula.VariableSetArcs)
			{
				if (name.Equals(variableSetArc.Name))
				{
					foreach (var factVariable in assertionOrFormula.FactVariables)
					{
						if (factVariable.Label.Equals(variableSetArc.To))
							return factVariable;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// См. GetVariable()
		/// </summary>
		internal GeneralVariable GetGeneralVariable(VariableSet variableSet, VariableSet variableSetArc)
		{
			foreach (var generalVariable in variableSet.GeneralVariables)
			{
				if (generalVariable.Label.Equals(variableSetArc.To))
					return generalVariable;
			}
			return null;
		}

		/// <summary>
		/// Осуществляет подстановку значений параметров в выражения XPath 2.0.
		/// </summary>
		/// <param name="selector"> Оценщик выражений XPath 2.0. </param>
		internal void BindParameters(XPathSelector selector, VariableSet variableSet, Dictionary<string, string> parameterDictionary)
		{
			if (0 < Parameters.Count)
			{
				foreach (var variableSetArc in variableSet.VariableSetArcs)
				{
					foreach (var parameter in Parameters)
					{
						if (variableSetArc.To.Equals(parameter.Label))
						{
							var prefixVariableName = variableSetArc.Name.GetPrefix();
							double temp;
							if (prefixVariableName.Length > 0) {
								// A value that parses as a number is bound as xs:double, otherwise
								// as xs:string, so "10" binds 10.0 and "abc" binds the string.
								// Parsing follows the current culture's number format.
								if (Double.TryParse(parameter.Value, out temp)) {
									selector.SetVariable(new QName(variableSet.namespaces[prefixVariableName], variableSetArc.Name), new XdmAtomicValue(temp));
								} else
								selector.SetVariable(new QName(variableSet.namespaces[prefixVariableName], variableSetArc.Name), new XdmAtomicValue(parameter.Value));
							}
							else {

								if (Double.TryParse(parameter.Value, out temp)) {
									selector.SetVariable(new QName(variableSetArc.Name),new XdmAtomicValue(temp));
								} else
								selector.SetVariable(new QName(variableSetArc.Name),new XdmAtomicValue(parameter.Value));
							}
								

							log.Debug("Formula trace: Parameter " + variableSetArc.Name + " bound value " + parameter.Value);

							// Add throws when the name is already present, so a dictionary passed
							// in here must not yet hold this parameter.
							if (parameterDictionary != null)
								parameterDictionary.Add(variableSetArc.Name, parameter.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Компилирует заданную строку сообщения.
		/// После того как определение содержит по крайней мере одно такое объявление, оно может быть сопровождено
		/// сообщением на понятном человеку языке. Выражения в фигурных скобках вычисляются и подставляются в текст сообщения.
		/// </summary>
		/// <param name="assertionMessage"> Строка сообщения. </param>
		/// <param name="compiler"> Компилятор выражений XPath 2.0. </param>
		internal string CompileMessage(Message assertionMessage, XPathCompiler compiler, Dictionary<string, FactItem> variableEntries, Dictionary<string, string> parameterDictionary, Dictionary<string, XdmAtomicValue> variableFallBack)
		{
			var messageContent = assertionMessage.Content;
			// Each "{...}" without nested braces is one XPath expression. For "Total {$a} differs"
			// with $a equal to 5, the text becomes "Total 5 differs".
			var regex = new Regex("\\{[^}]*\\}");
			var matches = regex.Match(messageContent);
			var time2 = DateTime.Now;
			while (matches.Success)
			{
				time2 = DateTime.Now;
				DeclareVariables(this, compiler);
				VariableSetAssertion.f41 += (DateTime.Now - time2).Milliseconds;
				var expression = matches.Value.Replace("{", "").Replace("}", "");
				try
				{
					time2 = DateTime.Now;
					var selector = FormulaResource.GetSelector(expression, compiler);
					BindVariableValue(variableEntries, parameterDictionary, selector, variableAsSequenceEntries);
					BindVariableFallback(selector, variableFallBack);
					VariableSetAssertion.f42 += (DateTime.Now - time2).Milliseconds;

					time2 = DateTime.Now;
					if (dts.XBRLAllDoc != null)
						selector.ContextItem = dts.XBRLAllDoc;
					else
						SetContextItemAllDoc(selector, dts.Instance.ThisXDocument.Root.GetXmlNode());
					VariableSetAssertion.f43 += (DateTime.Now - time2).Milliseconds;

					time2 = DateTime.Now;
					// The last argument is true, so general variables are evaluated again for
					// every placeholder and their values are not stored in
					// gVCurrentEvaluationList.
					BindGeneralVariables(compiler, selector, variableEntries, variableAsSequenceEntries, true);
					VariableSetAssertion.f44 += (DateTime.Now - time2).Milliseconds;

					time2 = DateTime.Now;
					var messageExpressionEvaluation = selector.EvaluateSingle();
					// A node result contributes its string value (the text content) and an atomic
					// result its ToString text. A null result leaves the braces and expression in
					// the message.
					if (messageExpressionEvaluation is XdmNode)
					{
						var messageExpressionEvaluationNode = messageExpressionEvaluation as XdmNode;
						// Replace substitutes every occurrence of the same placeholder text at
						// once, so later matches of an identical placeholder find nothing left to
						// replace.
						messageContent = messageContent.Replace(matches.Value, messageExpressionEvaluationNode.StringValue);
					}
					else if (messageExpressionEvaluation != null)
						messageContent = messageContent.Replace(matches.Value, messageExpressionEvaluation.ToString());
					VariableSetAssertion.f45 += (DateTime.Now - time2).Milliseconds;
				}
				catch (Exception ex)
				{
					// A failing expression is only logged; its placeholder stays in the text and
					// the remaining placeholders are still evaluated.
					FormulaProcessor.log.Warn("\r\n Не удалось полностью сформировать сообщение " + expression + ". " + ex.Message);
				}
				matches = matches.NextMatch();
			}
			return messageContent;
		}

		/// <summary>
		/// Осуществляет подстановку значений переменных в выражения XPath 2.0.
		/// </summary>
		/// <param name="variableEntries"> Содержит ссылку на объекты VariableFactItem, соответствующие фактовым переменным,
		/// и имя фактовой переменной в качестве ключа. </param>
		/// <param name="selector"> Оценщик выражений XPath 2.0. </param>
		/// <param name="variableAsSequenceEntries"> Содержит ссылку на объекты VariableFactItem, соответствующие фактовым переменным,
		/// имеющим агрегирующий фильтр, и имеющим имя переменной в качестве ключа. </param>
		internal void BindVariableValue(Dictionary<string, FactItem> variableEntries, Dictionary<string, string> parameterDictionary, XPathSelector selector, Dictionary<string, List<FactItem>> variableAsSequenceEntries)
		{
			foreach (var variableName in variableEntries.Keys)
			{
				var prefixVariableName = variableName.GetPrefix();
				if (!variableEntries[variableName].IsFallback)
				{
					var item = dts.DtsProcessor.NewDocumentBuilder().Build(variableEntries[variableName].FactElement.ToXmlNode()).EnumerateAxis(XdmAxis.Child).GetFirst<XdmNode>();
					if (prefixVariableName.Length > 0)
						selector.SetVariable(new QName(namespaces[prefixVariableName], variableName), item);
					else
						selector.SetVariable(new QName(variableName), item);
				}
				else
				{
					if (prefixVariableName.Length > 0)
						selector.SetVariable(new QName(namespaces[prefixVariableName], variableName), new XdmAtomicValue(variableEntries[variableName].Value));
					else
						selector.SetVariable(new QName(variableName), new XdmAtomicValue(variableEntries[variableName].Value));
				}
			}
			foreach (var variableName in parameterDictionary.Keys)
			{
				var prefixVariableName = variableName.GetPrefix();
				if (prefixVariableName.Length > 0)
					selector.SetVariable(new QName(namespaces[prefixVariableName], variableName), new XdmAtomicValue(parameterDictionary[variableName]));
				else
					selector.SetVariable(new QName(variableName), new XdmAtomicValue(parameterDictionary[variableName]));
			}

			BindVariableSequence(dts.DtsProcessor, selector, variableAsSequenceEntries);
		}
		protected void BindVariableSequence(Processor processor, XPathSelector selector, Dictionary<string, List<FactItem>> variableAsSequenceEntries)
		{
			foreach (var variableName in variableAsSequenceEntries.Keys)
			{
				var listFacts = variableAsSequenceEntries[variableName];
				var prefixVariableName = variableName.GetPrefix();

				var xdmAL = new ArrayList();
				XdmValue xdmValue = null;

				foreach (var fact in listFacts)
				{
					if (!fact.IsFallback)
					{
						var item = processor.NewDocumentBuilder().Build(fact.FactElement.ToXmlNode()).EnumerateAxis(XdmAxis.Child);
						var it = item.GetFirst<XdmNode>();
						xdmValue = item.GetFirst<XdmNode>();
						var val = it.StringValue;

						decimal dec;
						// Facts of a numeric type whose text parses are bound as xs:decimal, and
						// other facts as their element node. Fallback values bind as decimals,
						// with unparsable text giving 0.
						if (Normalization.IsNumeric(fact.Type) && decimal.TryParse(val, out dec))
							xdmValue = new XdmAtomicValue(dec);
						xdmAL.Add(xdmValue);
					}
					else
					{
						decimal dec;
						decimal.TryParse(fact.Value, out dec);
						xdmAL.Add(new XdmAtomicValue(dec));
					}
				}

				if (prefixVariableName.Length > 0)
					selector.SetVariable(new QName(namespaces[prefixVariableName], variableName), new XdmValue(xdmAL));
				else
					selector.SetVariable(new QName(variableName), new XdmValue(xdmAL));
			}
		}
		protected void BindGeneralVariable(VariableSet variableSet, VariableSet variableSetType,XPathCompiler compiler, XPathSelector selector, Dictionary<string, FactItem> variableEntries, Dictionary<string, List<FactItem>> variableAsSequenceEntries, bool notCheck_gVCurrentEvaluationList = false)
		{
			if (variableSet.Variable.Name.LocalName.Equals("generalVariable"))
			{
				// The value is cached by variable name and reused unless the caller asks for
				// recomputation. In that case it is neither read from nor written to the cache.
				if (notCheck_gVCurrentEvaluationList || !gVCurrentEvaluationList.ContainsKey(variableSet.Name))
				{

					var generalVariable = GetGeneralVariable(this, variableSet);

					var prefixVariableName = variableSet.Name.GetPrefix();
					var dependecyVariables = GetDependecyVariables(this, variableSet.Name);

					XdmValue value = null;
					if (dependecyVariables?.Count > 0)
					{
						// With dependencies, evaluation goes through GetExpressionValue, which
						// binds each dependency before evaluating the select expression.
						value = GetExpressionValue(dependecyVariables, variableSetType, variableSet, generalVariable.Select, variableEntries, variableAsSequenceEntries,parameterDictionary);
					}
					else
					{
						var tempCompiler = dts.DtsProcessor.NewXPathCompiler();

						foreach (var nms in namespaces.Keys)
							tempCompiler.DeclareNamespace(nms, namespaces[nms]);


						if (prefixVariableName.Length > 0)
							tempCompiler.DeclareVariable(new QName(variableSet.namespaces[prefixVariableName], variableSet.Name));
						else
							tempCompiler.DeclareVariable(new QName(variableSet.Name));

						var context = FormulaResource.GetSelector(generalVariable.Select, tempCompiler);

						if (dts.XBRLAllDoc != null)
							context.ContextItem = dts.XBRLAllDoc;
						else
							SetContextItemAllDoc(context, dts.Instance.ThisXDocument.Root.GetXmlNode());

						// The variable's own name is declared and bound to false, so the select
						// expression still compiles and evaluates if it mentions the variable
						// itself.
						if (prefixVariableName.Length > 0)
							context.SetVariable(new QName(namespaces[prefixVariableName], variableSet.Name), new XdmAtomicValue(false));
						else
							context.SetVariable(new QName(variableSet.Name), new XdmAtomicValue(false));

						value = context.Evaluate();

					}


					if (prefixVariableName.Length > 0)
						selector.SetVariable(new QName(namespaces[prefixVariableName], variableSet.Name), value);
					else
						selector.SetVariable(new QName(variableSet.Name), value);

					if (!notCheck_gVCurrentEvaluationList)
						gVCurrentEvaluationList.Add(variableSet.Name, value);
				}
			}
		}
		protected void BindGeneralVariables(XPathCompiler compiler, XPathSelector selector, Dictionary<string, FactItem> variableEntries, Dictionary<string, List<FactItem>> variableAsSequenceEntries, bool notCheck_gVCurrentEvaluationList = false)
		{
			foreach (var variableSetArc in VariableSetArcs)
			{
				if (variableSetArc.Variable.Name.LocalName.Equals("generalVariable"))
				{
					BindGeneralVariable(variableSetArc, this, compiler, selector, variableEntries, variableAsSequenceEntries, notCheck_gVCurrentEvaluationList);
				}
			}
		}
		
		protected void BindVariableFallback(XPathSelector selector, Dictionary<string, XdmAtomicValue> variableFallBack)
		{
			foreach (var variableName in variableFallBack.Keys)
			{
				var prefixVariableName = variableName.GetPrefix();
				if (prefixVariableName.Length > 0)
					selector.SetVariable(new QName(namespaces[prefixVariableName], variableName), variableFallBack[variableName]);
				else
					selector.SetVariable(new QName(variableName), variableFallBack[variableName]);
			}
		}

		protected bool IsConceptRelationshipSatisfied(FactItem sourceElement, List<FactItem> currentSequence, ConceptRelationFilter conceptRelation)
		{
			var sourceConcepts = new List<Concept>();
			var targetConcepts = new List<Concept>();

			foreach (var item in currentSequence)
				targetConcepts.Add(item.Concept);
			// общее определение отношения концепт содержится в элементе concept (см. п. 4.2.2 спецификации)

			foreach (var networkOfRelationship in conceptRelation.GetNetworkRelationship(dts))
			{
				// netOfRel определения отношения концепт. Определ. содержит дугу, которая связывает 2 ресурса isAbstract = "true"
				// и label: source и target. (см. п. 4.2.3 спецификации).
				var fromLocator = networkOfRelationship.FromLocator;
				var sourceConcept = dts.GetConceptByID(fromLocator.HrefResourceId);
				var toLocator = networkOfRelationship.ToLocator;
				var targetConcept = dts.GetConceptByID(toLocator.HrefResourceId);

				if (!string.IsNullOrEmpty(conceptRelation.Test) && !conceptRelation.EvaluateXPathExpression(conceptRelation.Test, networkOfRelationship.ArcElement.ToXmlNode()))
					continue;

				if (conceptRelation.ApplyAxis(sourceElement.Concept.Name, sourceConcepts, fromLocator, sourceConcept, targetConcept) && sourceConcepts.Matches(targetConcepts))
					return true;
			}
			return false;
		}
		private bool CompareTypedDimensionAspect(FactVariable factVariable1, FactVariable factVariable2, FactItem itemToCompare1, FactItem itemToCompare2)
		{
			var context1 = itemToCompare1.ContextRef;
			var context2 = itemToCompare2.ContextRef;

			var listTypedMembers1 = context1.TypedMembers;
			var listTypedMembers2 = context2.TypedMembers;

			// Two contexts without typed members always match. Only dimensions present on both
			// sides and uncovered by both variables are compared; a dimension on one side only is
			// not checked here.
			if (listTypedMembers1.Count == 0 && listTypedMembers2.Count == 0)
				return true;

			foreach (var nd1 in listTypedMembers1)
			{
				var dimension = (String)nd1.Attribute("dimension") ?? string.Empty;
				if (!factVariable1.coveredDimensions.Contains(dimension) && !factVariable2.coveredDimensions.Contains(dimension))
				{
					foreach (var nd2 in listTypedMembers2)
					{
						var otherdimension = (String)nd2.Attribute("dimension") ?? string.Empty;
						if (dimension == otherdimension && (!factVariable1.coveredDimensions.Contains(otherdimension) && !factVariable2.coveredDimensions.Contains(otherdimension)))
						{
							if (!XNode.DeepEquals(nd1, nd2))
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}
		protected static readonly new ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private bool CompareExplicitDimensionAspect(FactVariable factVariable1, FactVariable factVariable2, FactItem itemToCompare1, FactItem itemToCompare2)
		{
			var context1 = itemToCompare1.ContextRef;
			var context2 = itemToCompare2.ContextRef;

			var listExplicitMembers1 = context1.ExplicitMembers;
			var listExplicitMembers2 = context2.ExplicitMembers;

			if (listExplicitMembers1.Count == 0 && listExplicitMembers2.Count == 0)
				return true;

			// The lists are swapped so that listExplicitMembers1 is never the shorter one. The
			// counter and the unmatched-dimension pass below rely on this.
			if (listExplicitMembers1.Count < listExplicitMembers2.Count)
			{
				listExplicitMembers1 = context2.ExplicitMembers;
				listExplicitMembers2 = context1.ExplicitMembers;
			}

			// The counter tracks members of the longer list that are still unaccounted for, and
			// the method fails if any remain. Example: list1 has dimensions A and B, list2 has A.
			// Matching A takes the count from 2 to 1, and B, unmatched but at its default, takes
			// it to 0, so the pair matches.
			var countListExplicitMembers1 = listExplicitMembers1.Count;
			var dimensionSets2 = new List<string>();
			foreach (var eM in listExplicitMembers2)
			{
				var otherdimension = (String)eM.Attribute("dimension") ?? string.Empty;
				dimensionSets2.Add(otherdimension);
			}

			foreach (var nd1 in listExplicitMembers1)
			{
				var dimension = (String)nd1.Attribute("dimension") ?? string.Empty;
				var weFindEquialentDimension = false;

				foreach (var nd2 in listExplicitMembers2)
				{
					var otherdimension = (String)nd2.Attribute("dimension") ?? string.Empty;
					if (dimension == otherdimension)
					{
						weFindEquialentDimension = true;
						if (!factVariable1.coveredDimensions.Contains(dimension) && !factVariable2.coveredDimensions.Contains(dimension))
						{
							if (!XNode.DeepEquals(nd1, nd2))
							{
								return false;
							}
						}
						countListExplicitMembers1--;
						dimensionSets2.Remove(dimension);
					}
				}
				// A dimension present on only one side is allowed when it is covered, or when its
				// member equals the dimension's default. This treats a missing dimension the same
				// as its default member.
				if (!weFindEquialentDimension)
				{
					// непокрытое измерение без пары допускается, только если его значение равно значению по умолчанию
					if (!factVariable1.coveredDimensions.Contains(dimension) && !factVariable2.coveredDimensions.Contains(dimension)
						&& nd1.Value != GetDimensionValueDefault(dts, itemToCompare1, dimension))
						return false;
					countListExplicitMembers1--;
					dimensionSets2.Remove(dimension);
				}
			}
			// These are dimensions present only in the shorter list. Each must be covered or carry
			// its default member, checked through the overload that does not test whether the
			// concept is dimensionalized.
			if (dimensionSets2.Count() > 0)
			{
				foreach (var nd2 in listExplicitMembers2)
				{
					var otherdimension = (String)nd2.Attribute("dimension") ?? string.Empty;
					foreach (var dimensionSet2 in dimensionSets2)
					{
						if (dimensionSet2 == otherdimension)
						{
							if (!factVariable1.coveredDimensions.Contains(otherdimension) && !factVariable2.coveredDimensions.Contains(otherdimension)
								&& nd2.Value != GetDimensionValueDefault(dts, dimensionSet2))
								return false;
							countListExplicitMembers1--;
						}
					}
				}
			}
			if (countListExplicitMembers1 > 0)
				return false;
			return true;
		}

		private string GetDimensionValueDefault(DTS dts, FactItem item, string p_dimension)
		{
			var time1 = DateTime.Now;
			var time2 = DateTime.Now;

			string member = "";
			time1 = DateTime.Now;
			// Dict_Inher, Dict_Concept and Dict_Dim_Defaul are static and are filled once per DTS:
			// a call with another DTS than the one they were filled from empties them first.
			if (Dict_Dts != dts)
			{
				Dict_Dts = dts;
				Dict_Inher = null;
				Dict_Concept = null;
				Dict_Dim_Defaul = null;
			}
			if (Dict_Inher == null)
			{
				Dict_Inher = new Dictionary<string, Inheritance>();
				foreach (var inh in dts.DtsDimension.Inheritances)
				{
					Inheritance inh2 = null;
					Dict_Inher.TryGetValue(inh.PrimaryItem.Id, out inh2);
					if (inh2 == null)
						Dict_Inher.Add(inh.PrimaryItem.Id, inh);
				}
			}
			Inheritance iii = null;
			bool implicitlyDimensionalizedConcept = false;
			// A concept counts as dimensionalized when it is a primary item of an inheritance or
			// one of the primary items inherited. Only then is a default looked up, otherwise ""
			// is returned.
			Dict_Inher.TryGetValue(item.Concept.Id, out iii);
			if (iii != null)
			{
				implicitlyDimensionalizedConcept = true;
			}
			Filter.f7 += (DateTime.Now - time1).Milliseconds;
			if (implicitlyDimensionalizedConcept == false)
			{
				time2 = DateTime.Now;
				if (Dict_Concept == null)
				{
					Dict_Concept = new Dictionary<string, Concept>();
					foreach (var inh in dts.DtsDimension.Inheritances)
					{
						foreach (var concept in inh.PrimaryItemsInherited)
						{
							Concept concept2 = null;
							try
							{
								Dict_Concept.TryGetValue(concept.Id, out concept2);
								if (concept2 == null)
									Dict_Concept.Add(concept.Id, concept);
							}
							catch (Exception ex)
							{
							}
						}
					}
				}
				Filter.f6 += (DateTime.Now - time2).Milliseconds;
				time1 = DateTime.Now;
				{
					Concept concept2 = null;
					Dict_Concept.TryGetValue(item.Concept.Id, out concept2);
					if (concept2 != null)
						implicitlyDimensionalizedConcept = true;
					Filter.f8 += (DateTime.Now - time1).Milliseconds;
				}
			}
			if (implicitlyDimensionalizedConcept)
			{
				if (Dict_Dim_Defaul == null)
				{
					Dict_Dim_Defaul = new Dictionary<string, Dimension>();
					foreach (var dim in dts.DtsDimension.Dimensions)
					{
						if (dim.DefaultConcept != null)
						{
							try
							{
								// Defaults are keyed by dimension local name, so "dim:Region" is
								// stored as "Region". The first dimension with a given local name
								// is kept and later ones are logged.
								Dict_Dim_Defaul.Add(dim.GetName().LocalName, dim);
							}
							catch (Exception ex)
							{
								log.Info("GetDimensionValueDefault " + dim.GetName().LocalName + "\n " + ex.Message);
							}
						}
					}
				}
				time2 = DateTime.Now;
				Dimension dim2 = null;
				Dict_Dim_Defaul.TryGetValue(p_dimension.GetLocalName(),out dim2);
				Filter.f5 += (DateTime.Now - time2).Milliseconds;
				if (dim2!=null)
				{
					member = dim2.DefaultConcept.Name;
				}
			}
			return member;
		}

		private string GetDimensionValueDefault(DTS dts, string dimensionQN)
		{
			string member = "";

			// Unlike the cached overload, this scans every dimension without checking the concept.
			// The last dimension with a matching local name and a default wins, and "" is returned
			// when none has one.
			foreach (var dim in dts.DtsDimension.Dimensions)
			{
				if (dim.GetName().LocalName == dimensionQN.GetLocalName())
				{
					if (dim.DefaultConcept != null)
					{
						member = dim.DefaultConcept.Name;
					}
				}
			}

			return member;
		}

		private Filter GetFilter(FactVariable factVariable2, string filterName)
		{
			Filter filter1 = null;
			// Returns the last filter with this name, or null when none matches.
			foreach (var resourceName in factVariable2.Filters)
			{
				if (resourceName.ResourceName == filterName)
				{
					filter1 = resourceName;
				}
			}
			return filter1;
		}

		/// <summary>
		/// If an aspect is left unspecified for a fact Variable then no rule on allowed aspect values for matching is applied. 
		/// This is how formulas can be agnostic towards some (or even all) aspects not covered by filters. The aspect model itself 
		/// is the 5th filter typically applied to establish matches, though the formula language provides for the choice of a 
		/// non-dimensional aspect model within formulas and assertions (provided in the aspectModel global parameter ),thus in effect
		/// not uses dimensions and creates instares that contain no dimensional markup.
		/// </summary>
		internal bool ImplicitlyMatchItems(FactItem[] cartesianProductItem, List<string> variableNamesAsItem, Dictionary<string, List<List<FactItem>>> variableSequences, Dictionary<string, XdmAtomicValue> variableFallBack, VariableSet assertionOrFormula)
		{
			try
			{
				// Any exception thrown during the join, such as a duplicate key or a bad index, is
				// written to the console and reported as no match.
				return JoinFullSequences(cartesianProductItem, variableSequences, assertionOrFormula, variableFallBack);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Если переменная была связана с агрегирующей последовательностью фактов (обозначается флагом isItemList), то
		/// переменная ассоциируется с одной последовательностью из просматриваемого для данной фактовой переменной набора.
		/// Каждое выражение XPath 2.0 в Value Filter для этой переменной должно требовать получения значений с использованием
		/// аггрегирующей функции, такой как fn:count или fn:sum (для получения значений для отдельных фактов, пренебрегая всеми, кроме
		/// первого, строки документа просто опускаются для этой аггрегирующей переменной).
		/// </summary>
		/// <param name="assertionOrFormula"> Набор переменных, представленный в формуле или утверждении. </param>
		/// <returns> True: если вычисление успешно; false: если вычисление не успешно. </returns>
		internal bool JoinFullSequences(FactItem[] cartesianProductItem, Dictionary<string, List<List<FactItem>>> variableSequences, VariableSet assertionOrFormula,  Dictionary<string, XdmAtomicValue> variableFallBack)
		{
			if (variableSequences.Count > 0 && variableNamesAsItem.Count > 0)
			{
				foreach (var variableName in variableSequences.Keys)
				{
					//Select First item in tuplevariableSet
					FactItem firstFactFromSeq = cartesianProductItem[variableNamesAsItem.IndexOf(variableName)];
					if (firstFactFromSeq.IsFallback)
					{
						XdmAtomicValue fallbackValue;
						variableFallBack.TryGetValue(variableName, out fallbackValue);
						if (fallbackValue != null)
						{
							// A fallback fact joins only when a fallback value is registered for
							// the variable. Without one, no entry is added and the count check
							// below fails.
							variableAsSequenceEntries.Add(variableName, new List<FactItem> { firstFactFromSeq });
						}
					}
					else
					{
						// The chosen sequence is the one whose first fact is this same fact; empty
						// sequences are skipped.
						var factSequence = variableSequences[variableName].FirstOrDefault(seq => seq.Count > 0 && seq[0] == firstFactFromSeq);
						if (factSequence != null)
							variableAsSequenceEntries.Add(variableName, factSequence);
					}
				}
			}
			// The join succeeds only if every sequence variable received an entry. Add above
			// throws on a name already present, so variableAsSequenceEntries must be emptied
			// between calls.
			if (variableSequences.Count != variableAsSequenceEntries.Count)
				return false;


			if (cartesianProductItem.Length == 0 && variableSequences == null)
				return false;
			return true;


		}

		internal bool MatchUncoveredAspect(FactItem item1, FactItem item2, VariableSet assertionOrFormula, FactVariable factVariable1, FactVariable factVariable2)
		{
			// Для fallback-значений и аггрегирующих функций - сравнения не требуется.
			if (item1.IsFallback || item2.IsFallback)
				return true;

			// Cache keys are the fact key plus the fact variable id, for example "K1 v1". The pair
			// is looked up in both orders, so a result stored for (x, y) also answers (y, x).
			var keyForFact = item1.KeyOfFact + " " + factVariable1.Id;
			var keyOtherFact = item2.KeyOfFact + " " + factVariable2.Id;
			//Вычисление совпадения парных фактов занимает много времени, поэтому сделаем кеш с результатми
			bool resultConform;
			// PairsFactsSuitableDict is created by none of the constructors, so it must be
			// assigned before this runs. Cached results ignore assertionOrFormula, so the cache
			// must not outlive the variable set it was filled for.
			if(PairsFactsSuitableDict.ContainsKey(keyForFact))
			{
				if (PairsFactsSuitableDict[keyForFact].ContainsKey(keyOtherFact))
				{
					return PairsFactsSuitableDict[keyForFact][keyOtherFact];
				}
				else
				{
					resultConform = MatchUncoveredAspectInternal(item1, item2, assertionOrFormula, factVariable1, factVariable2);
					PairsFactsSuitableDict[keyForFact].Add(keyOtherFact, resultConform);
					return resultConform;
				}
			}
			else if (PairsFactsSuitableDict.ContainsKey(keyOtherFact))
			{
				if (PairsFactsSuitableDict[keyOtherFact].ContainsKey(keyForFact))
				{
					return PairsFactsSuitableDict[keyOtherFact][keyForFact];
				}
				else
				{
					resultConform = MatchUncoveredAspectInternal(item1, item2, assertionOrFormula, factVariable1, factVariable2);
					PairsFactsSuitableDict[keyOtherFact].Add(keyForFact, resultConform);
					return resultConform;
				}
			}
			else
			{
				resultConform = MatchUncoveredAspectInternal(item1, item2, assertionOrFormula, factVariable1, factVariable2);
				var d = new Dictionary<string, bool>();
				d.Add(keyOtherFact, resultConform);
				PairsFactsSuitableDict.Add(keyForFact, d);
				return resultConform;
			}

		}
		/// <summary>
		/// Сравнивает все аспекты фактов, кроме покрываемых.
		/// </summary>
		/// <param name="item1"> Первый факт. </param>
		/// <param name="item2"> Второй факт. </param>
		/// <param name="assertionOrFormula"> Набор переменных, представленный в формуле или утверждении. </param>
		/// <param name="factVariable1"> Объект фактовой переменной. </param>
		/// <param name="factVariable2"> Объект фактовой переменной. </param>
		/// <returns> True: если соответствуют; false: если не соответствуют. </returns>
		internal bool MatchUncoveredAspectInternal(FactItem item1, FactItem item2, VariableSet assertionOrFormula, FactVariable factVariable1, FactVariable factVariable2)
		{
			bool aspectCoveredValue1;
			factVariable1.aspectsCoveredInFilter.TryGetValue("all", out aspectCoveredValue1);
			bool aspectCoveredValue2;
			factVariable2.aspectsCoveredInFilter.TryGetValue("all", out aspectCoveredValue2);

			// Covering "all" on either variable skips concept, unit, period, identifier, segment
			// and scenario.
			// Dimensions are still compared under the dimensional model, because MatchDimension
			// also treats "all" as covering.
			if (!aspectCoveredValue1 && !aspectCoveredValue2)
			{

				if (!MatchConcept(item1, item2, factVariable1, factVariable2))
					return false;

				if (!MatchUnit(item1, item2, factVariable1, factVariable2))
					return false;

				if (!MatchPeriod(item1, item2, factVariable1, factVariable2))
					return false;

				if (!MatchIdentifier(item1, item2, factVariable1, factVariable2))
					return false;

				// The non-dimensional model compares whole segments and scenarios. The dimensional
				// model compares only their non-dimensional parts here and leaves the dimension
				// members to MatchDimension.
				if (assertionOrFormula.IsAspectModelNonDimensional)
				{
					if (!MatchCompleteScenario(item1, item2, factVariable1, factVariable2))
						return false;
					if (!MatchCompleteSegment(item1, item2, factVariable1, factVariable2))
						return false;
				}
				else if (assertionOrFormula.IsAspectModelDimensional)
				{
					if (!MatchNonXDTSegment(item1, item2, factVariable1, factVariable2))
						return false;
					if (!MatchNonXDTScenario(item1, item2, factVariable1, factVariable2))
						return false;
				}
			}

			// Проверяем inferred аспекты
			if (assertionOrFormula.IsAspectModelDimensional && !MatchDimension(item1, item2, factVariable1, factVariable2))
				return false;

			return true;
		}

		private bool MatchPeriod(FactItem itemToCompare1, FactItem itemToCompare2, FactVariable factVariable1, FactVariable factVariable2)
		{
			bool aspectCoveredValue1;
			factVariable1.aspectsCoveredInFilter.TryGetValue("period", out aspectCoveredValue1);
			bool aspectCoveredValue2;
			factVariable2.aspectsCoveredInFilter.TryGetValue("period", out aspectCoveredValue2);

			if (!aspectCoveredValue1 && factVariable1.Filters.FirstOrDefault(f => f is IPeriodFilter && f.Cover == true) == null && !aspectCoveredValue2 && factVariable2.Filters.FirstOrDefault(f => f is Filters.IPeriodFilter && f.Cover == true) == null)
			{
				// Periods are compared as XML elements, not as date values. This happens only when
				// neither variable covers the period aspect or has a covering period filter.
				if (!XNode.DeepEquals(itemToCompare1.ContextRef.PeriodElement, itemToCompare2.ContextRef.PeriodElement))
					return false;
			}
			return true;
		}

		private bool MatchConcept(FactItem itemToCompare1, FactItem itemToCompare2, FactVariable factVariable1, FactVariable factVariable2)
		{
			bool aspectCoveredValue1;
			factVariable1.aspectsCoveredInFilter.TryGetValue("concept", out aspectCoveredValue1);
			bool aspectCoveredValue2;
			factVariable2.aspectsCoveredInFilter.TryGetValue("concept", out aspectCoveredValue2);

			if (!aspectCoveredValue1 && !IsAspectCovered(factVariable1, "conceptName") && !aspectCoveredValue2 && !IsAspectCovered(factVariable2, "conceptName"))
			{
				//Concept
				if (!itemToCompare1.Concept.Id.Equals(itemToCompare2.Concept.Id))
					return false;
			}
			return true;
		}

		private bool MatchUnit(FactItem itemToCompare1, FactItem itemToCompare2, FactVariable factVariable1, FactVariable factVariable2)
		{
			bool aspectCoveredValue1;
			factVariable1.aspectsCoveredInFilter.TryGetValue("unit", out aspectCoveredValue1);
			bool aspectCoveredValue2;
			factVariable2.aspectsCoveredInFilter.TryGetValue("unit", out aspectCoveredValue2);

			if (!aspectCoveredValue1 && !IsAspectCovered(factVariable1, "generalMeasures") && !aspectCoveredValue1 && !IsAspectCovered(factVariable1, "singleMeasure")
				&& (!aspectCoveredValue2 && !IsAspectCovered(factVariable2, "generalMeasures")) && (!aspectCoveredValue2 && !IsAspectCovered(factVariable2, "singleMeasure")))
			{
				var factItem1IsNumeric = Normalization.IsNumeric(itemToCompare1.Concept.SchemaElement.ElementSchemaType);
				var factItem2IsNumeric = Normalization.IsNumeric(itemToCompare2.Concept.SchemaElement.ElementSchemaType);

				// Two numeric facts must have equal units, and a numeric fact never matches a
				// non-numeric one. Two non-numeric facts pass this check.
				if (factItem1IsNumeric && factItem2IsNumeric)
				{
					//Unit
					if (!itemToCompare1.UnitEquals(itemToCompare2))
						return false;
				}
				else
				{
					if ((factItem1IsNumeric && !factItem2IsNumeric) || (!factItem1IsNumeric && factItem2IsNumeric))
						return false;
				}
			}
			return true;
		}

		private bool MatchIdentifier(FactItem itemToCompare1, FactItem itemToCompare2, FactVariable factVariable1, FactVariable factVariable2)
		{
			bool aspectCoveredValue1;
			factVariable1.aspectsCoveredInFilter.TryGetValue("entity-identifier", out aspectCoveredValue1);
			bool aspectCoveredValue2;
			factVariable2.aspectsCoveredInFilter.TryGetValue("entity-identifier", out aspectCoveredValue2);

			if (!aspectCoveredValue1 && !IsAspectCovered(factVariable1, "identifier") && !aspectCoveredValue2 && !IsAspectCovered(factVariable2, "identifier"))
			{
				if (!itemToCompare1.ContextRef.Identifier.Equals(itemToCompare2.ContextRef.Identifier))
					return false;
			}
			return true;
		}

		private bool MatchCompleteScenario(FactItem itemToCompare1, FactItem itemToCompare2, FactVariable factVariable1, FactVariable factVariable2)
		{
			bool aspectCoveredValue1;
			factVariable1.aspectsCoveredInFilter.TryGetValue("complete-scenario", out aspectCoveredValue1);
			bool aspectCoveredValue2;
			factVariable2.aspectsCoveredInFilter.TryGetValue("complete-scenario", out aspectCoveredValue2);

			if (!aspectCoveredValue1 && !IsAspectCovered(factVariable1, "scenario") && !aspectCoveredValue2 && !IsAspectCovered(factVariable2, "scenario"))
			{
				// A scenario on one side only is a mismatch; two facts without a scenario match.
				if (itemToCompare1.ContextRef.ScenarioElement != null && itemToCompare2.ContextRef.ScenarioElement == null
					|| itemToCompare1.ContextRef.ScenarioElement == null && itemToCompare2.ContextRef.ScenarioElement != null)
					return false;
				if (itemToCompare1.ContextRef.ScenarioElement != null && itemToCompare2.ContextRef.ScenarioElement != null)
				{
					if (!XNode.DeepEquals(itemToCompare1.ContextRef.ScenarioElement, itemToCompare2.ContextRef.ScenarioElement))
						return false;
				}
			}
			return true;
		}

		private bool MatchCompleteSegment(FactItem itemToCompare1, FactItem itemToCompare2, FactVariable factVariable1, FactVariable factVariable2)
		{
			bool aspectCoveredValue1;
			factVariable1.aspectsCoveredInFilter.TryGetValue("complete-segment", out aspectCoveredValue1);
			bool aspectCoveredValue2;
			factVariable2.aspectsCoveredInFilter.TryGetValue("complete-segment", out aspectCoveredValue2);

			if (!aspectCoveredValue1 && !IsAspectCovered(factVariable1, "segment") && !aspectCoveredValue2 && !IsAspectCovered(factVariable2, "segment"))
			{
				// A segment on one side only is a mismatch; two facts without a segment match.
				if (itemToCompare1.ContextRef.SegmentElement != null && itemToCompare2.ContextRef.SegmentElement == null ||
					itemToCompare1.ContextRef.SegmentElement == null && itemToCompare2.ContextRef.SegmentElement != null)
					return false;
				if (itemToCompare1.ContextRef.SegmentElement != null && itemToCompare2.ContextRef.SegmentElement != null)
				{
					if (!XNode.DeepEquals(itemToCompare1.ContextRef.SegmentElement, itemToCompare2.ContextRef.SegmentElement))
						return false;
				}
			}
			return true;
		}

		private bool MatchNonXDTSegment(FactItem itemToCompare1, FactItem itemToCompare2, FactVariable factVariable1, FactVariable factVariable2)
		{
			bool aspectCoveredValue1;
			factVariable1.aspectsCoveredInFilter.TryGetValue("non-XDT-segment", out aspectCoveredValue1);
			bool aspectCoveredValue2;
			factVariable2.aspectsCoveredInFilter.TryGetValue("non-XDT-segment", out aspectCoveredValue2);

			if (!aspectCoveredValue1 && !aspectCoveredValue2)
			{
				// The non-dimensional segment check applies only when both contexts have a
				// segment; otherwise this aspect matches.
				if (itemToCompare1.ContextRef.SegmentElement != null && itemToCompare2.ContextRef.SegmentElement != null)
				{
					//Save potentionally modified
					var segmentToCompare1 = new XElement(itemToCompare1.ContextRef.SegmentElement);
					segmentToCompare1.Descendants(xbrldi + "explicitMember").Remove();
					segmentToCompare1.Descendants(xbrldi + "typedMember").Remove();

					var segmentToCompare2 = new XElement(itemToCompare2.ContextRef.SegmentElement);
					segmentToCompare2.Descendants(xbrldi + "explicitMember").Remove();
					segmentToCompare2.Descendants(xbrldi + "typedMember").Remove();

					// Assigning Value replaces all remaining child nodes with a single text node.
					// What gets compared is therefore the element name, its attributes and the
					// trimmed concatenated text, not any non-dimensional child elements.
					segmentToCompare1.Value = segmentToCompare1.Value.Trim();
					segmentToCompare2.Value = segmentToCompare2.Value.Trim();
					if (!XNode.DeepEquals(segmentToCompare1, segmentToCompare2))
						return false;
				}
			}
			return true;
		}

		private bool MatchNonXDTScenario(FactItem itemToCompare1, FactItem itemToCompare2, FactVariable factVariable1, FactVariable factVariable2)
		{
			bool aspectCoveredValue1;
			factVariable1.aspectsCoveredInFilter.TryGetValue("non-XDT-scenario", out aspectCoveredValue1);
			bool aspectCoveredValue2;
			factVariable2.aspectsCoveredInFilter.TryGetValue("non-XDT-scenario", out aspectCoveredValue2);

			if (!aspectCoveredValue1 && !aspectCoveredValue2)
			{
				if (itemToCompare1.ContextRef.ScenarioElement != null && itemToCompare2.ContextRef.ScenarioElement != null)
				{
					//Save potentionally modified
					var scenarioToCompare1 = new XElement(itemToCompare1.ContextRef.ScenarioElement);
					scenarioToCompare1.Descendants(xbrldi + "explicitMember").Remove();
					scenarioToCompare1.Descendants(xbrldi + "typedMember").Remove();

					var scenarioToCompare2 = new XElement(itemToCompare2.ContextRef.ScenarioElement);
					scenarioToCompare2.Descendants(xbrldi + "explicitMember").Remove();
					scenarioToCompare2.Descendants(xbrldi + "typedMember").Remove();

					// Same rule as for segments: after this assignment only the element name, its
					// attributes and the trimmed text take part in the comparison.
					scenarioToCompare1.Value = scenarioToCompare1.Value.Trim();
					scenarioToCompare2.Value = scenarioToCompare2.Value.Trim();
					if (!XNode.DeepEquals(scenarioToCompare1, scenarioToCompare2))
						return false;
				}
			}
			return true;
		}

		private bool MatchDimension(FactItem itemToCompare1, FactItem itemToCompare2, FactVariable factVariable1, FactVariable factVariable2)
		{
			bool aspectCoveredValue1;
			factVariable1.aspectsCoveredInFilter.TryGetValue("all", out aspectCoveredValue1);
			bool aspectCoveredValue2;
			factVariable2.aspectsCoveredInFilter.TryGetValue("all", out aspectCoveredValue2);
			
			bool aspectCoveredValue11;
			factVariable1.aspectsCoveredInFilter.TryGetValue("dimensions", out aspectCoveredValue11);
			bool aspectCoveredValue22;
			factVariable2.aspectsCoveredInFilter.TryGetValue("dimensions", out aspectCoveredValue22);

			// Dimensions count as covered for a variable when either "dimensions" or "all" is
			// covered.
			aspectCoveredValue11 = aspectCoveredValue11 || aspectCoveredValue1;
			aspectCoveredValue22 = aspectCoveredValue22 || aspectCoveredValue2;

			var context1 = itemToCompare1.ContextRef;
			var context2 = itemToCompare2.ContextRef;

			var listExplicitMembers1 = context1.ExplicitMembers;
			var listExplicitMembers2 = context2.ExplicitMembers;

			// True whenever at least one side covers explicit dimensions. The member-by-member
			// comparison then skips the dimensions each variable covers.
			if (!aspectCoveredValue11 && !IsAspectCovered(factVariable1, "explicitDimension") && (aspectCoveredValue22 || IsAspectCovered(factVariable2, "explicitDimension")) ||
				((aspectCoveredValue11 || IsAspectCovered(factVariable1, "explicitDimension")) && (!aspectCoveredValue22 && !IsAspectCovered(factVariable2, "explicitDimension"))) ||
				((aspectCoveredValue11 || IsAspectCovered(factVariable1, "explicitDimension")) && (aspectCoveredValue22 || IsAspectCovered(factVariable2, "explicitDimension"))))
			{
				if (!CompareExplicitDimensionAspect(factVariable1, factVariable2, itemToCompare1, itemToCompare2))
					return false;
			}
			// When neither side covers explicit dimensions, the member lists must have the same
			// count and match as wholes; differing counts fail at once.
			if (!aspectCoveredValue11 && !IsAspectCovered(factVariable1, "explicitDimension") && !aspectCoveredValue22 && !IsAspectCovered(factVariable2, "explicitDimension"))
			{
				if (context1.ExplicitMembers.Count == context2.ExplicitMembers.Count)
				{
					if (!itemToCompare1.ContextRef.ExplicitMembers.Matches(itemToCompare2.ContextRef.ExplicitMembers))
						return false;
				}
				else
					return false;
			}

			var listTypedMembers1 = context1.TypedMembers;
			var listTypedMembers2 = context2.TypedMembers;

			if (!aspectCoveredValue11 && !IsAspectCovered(factVariable1, "typedDimension") && (aspectCoveredValue22 || IsAspectCovered(factVariable2, "typedDimension")) ||
				((aspectCoveredValue11 || IsAspectCovered(factVariable1, "typedDimension")) && (!aspectCoveredValue22 && !IsAspectCovered(factVariable2, "typedDimension"))) ||
				((aspectCoveredValue11 || IsAspectCovered(factVariable1, "typedDimension")) && (aspectCoveredValue22 || IsAspectCovered(factVariable2, "typedDimension"))))
			{
				if (!CompareTypedDimensionAspect(factVariable1, factVariable2, itemToCompare1, itemToCompare2))
					return false;
			}

			// When neither side covers typed dimensions, the typed member lists must have equal
			// counts and match as wholes.
			if (!aspectCoveredValue11 && !IsAspectCovered(factVariable1, "typedDimension") && !aspectCoveredValue22 && !IsAspectCovered(factVariable2, "typedDimension"))
			{
				if (context1.TypedMembers.Count == context2.TypedMembers.Count)
				{
					if (!itemToCompare1.ContextRef.TypedMembers.Matches(itemToCompare2.ContextRef.TypedMembers))
						return false;
				}
				else
					return false;
			}
			return true;
		}

		private static List<string> GetFilterDimensions(List<Filter> filters)
		{
			var filterDimensions = new List<string>();
			foreach (var filter in filters)
			{
				if (filter != null)
				{
					var newFilter = filter as ExplicitDimensionFilter;
					if (newFilter != null)
						filterDimensions.Add(newFilter.Dimension);
					else if (filter is BooleanFilter)
						filterDimensions.AddRange(GetFilterDimensions(((BooleanFilter)filter).SubFilters));
				}
			}
			return filterDimensions;
		}

		/// <summary>
		/// Возвращает значение выражения XPath 2.0, содержащего общие переменные.
		/// </summary>
		/// <param name="dependecyVariables"> Зависимости для данной вершины. </param>
		/// <param name="variableSet"> Переменная для формулы. </param>
		/// <param name="variableSetArc"> Тип переменной для формулы. </param>
		/// <param name="expression"> expression. </param>
		/// <param name="variableEntries"> Элементы фактов документа. </param>
		/// <param name="variableAsSequenceEntries"> Последовательность элементов фактов документа. </param>
		/// <param name="parameterDictionary"> Параметры. </param>
		/// <returns> Значение выражения XPath 2.0, содержащего общие переменные. </returns>
		protected XdmValue GetExpressionValue(List<string> dependecyVariables, VariableSet variableSet, VariableSet variableSetArc, string expression, Dictionary<string, FactItem> variableEntries, Dictionary<string, List<FactItem>> variableAsSequenceEntries, Dictionary<string, string> parameterDictionary)
		{
			var processor = dts.DtsProcessor;
			if (processor == null)
			{
				// A processor created here is stored on the DTS for later calls, unlike the other
				// overload.
				processor = CreateProcessorInstance(dts);
				dts.DtsProcessor = processor;
			}
			var compiler = processor.NewXPathCompiler();
			DeclareVariables2(dependecyVariables, variableSet, compiler);
			var selector = FormulaResource.GetSelector(expression, compiler);

			if (dts.XBRLAllDoc != null)
				selector.ContextItem = dts.XBRLAllDoc;
			else
				SetContextItemAllDoc(selector, dts.Instance.ThisXDocument.Root.GetXmlNode());

			// Bindings are tried in this order: single facts, fact sequences, parameters, cached
			// general variables, then the general variable is evaluated on demand and cached.
			foreach (var dependecyVariable in dependecyVariables)
			{
				if (variableEntries != null && variableEntries.Keys.Contains(dependecyVariable))
				{
					var prefixVariableName = dependecyVariable.GetPrefix();
					if (!variableEntries[dependecyVariable].IsFallback)
					{
						var item = processor.NewDocumentBuilder().Build(variableEntries[dependecyVariable].FactElement.ToXmlNode()).EnumerateAxis(XdmAxis.Child).GetFirst<XdmNode>();
						if (prefixVariableName.Length > 0)
							selector.SetVariable(new QName(namespaces[prefixVariableName], dependecyVariable), item);
						else
							selector.SetVariable(new QName(dependecyVariable), item);
					}
					else
					{
						double dblValue;
						// Fallback values bind as xs:double, and unparsable text binds 0.
						double.TryParse(variableEntries[dependecyVariable].Value, out dblValue);
						var itemDoubleValue = new XdmAtomicValue(dblValue);
						if (prefixVariableName.Length > 0)
							selector.SetVariable(new QName(namespaces[prefixVariableName], dependecyVariable), itemDoubleValue);
						else
							selector.SetVariable(new QName(dependecyVariable), itemDoubleValue);
					}
				}
				else if (variableAsSequenceEntries.Keys.Contains(dependecyVariable))
				{
					var listFacts = variableAsSequenceEntries[dependecyVariable];
					var prefixVariableName = dependecyVariable.GetPrefix();
					var xdmAL = new ArrayList();
					foreach (var fact in listFacts)
					{
						if (!fact.IsFallback)
						{
							// Here each fact binds as the whole built document node, not its
							// element child, and numeric facts are not converted.
							var item  = processor.NewDocumentBuilder().Build(fact.FactElement.ToXmlNode());
							xdmAL.Add(item);
						}
						else
						{
							double dec;
							double.TryParse(fact.Value, out dec);
							xdmAL.Add(new XdmAtomicValue(dec));
						}
					}
					if (prefixVariableName.Length > 0)
						selector.SetVariable(new QName(namespaces[prefixVariableName], dependecyVariable), new XdmValue(xdmAL));
					else
						selector.SetVariable(new QName(dependecyVariable), new XdmValue(xdmAL));
				}
				else if (parameterDictionary.Keys.Contains(dependecyVariable))
				{
					var prefixVariableName = dependecyVariable.GetPrefix();
					if (prefixVariableName.Length > 0)
						selector.SetVariable(new QName(namespaces[prefixVariableName], dependecyVariable), new XdmAtomicValue(parameterDictionary[dependecyVariable]));
					else
						selector.SetVariable(new QName(dependecyVariable), new XdmAtomicValue(parameterDictionary[dependecyVariable]));
				}
				else
				{
					var prefixVariableName = dependecyVariable.GetPrefix();
					if (gVCurrentEvaluationList.ContainsKey(dependecyVariable))
					{
						if (prefixVariableName.Length > 0)
							selector.SetVariable(new QName(namespaces[prefixVariableName], dependecyVariable), gVCurrentEvaluationList[dependecyVariable]);
						else
							selector.SetVariable(new QName(dependecyVariable), gVCurrentEvaluationList[dependecyVariable]);
					}
					else
					{

						//Find General variable:
						var variable = GetVariable(dependecyVariable, variableSet);
						if (variable is GeneralVariable)
						{
							var variableSetArc1 = GetVariableSetArc(variableSet, variable);
							BindGeneralVariable(variableSetArc1, variableSet, compiler, selector, variableEntries, variableAsSequenceEntries);
						}
					}
				}
			}
			return selector.Evaluate();
		}

		protected VariableSet GetVariableSetArc(VariableSet variableSetType, Variable variable)
		{
			if (variableSetType.VariableSetArcs == null)
				return null;
			return variableSetType
				.VariableSetArcs.FirstOrDefault(variableSet => String.Equals(variableSet.To, variable.Label, StringComparison.Ordinal));
		}

		protected XdmValue GetExpressionValue(List<string> dependecyVariables, VariableSet variableSetArc, VariableSet variableSet, string expression)
		{
			var processor = dts.DtsProcessor;
			if (processor == null)
			{
				// This processor is not stored on the DTS, so each call without one builds and
				// registers a new one.
				processor = new Processor();
				FormulaResource.RegisterExtensionFunctions(processor, dts);
			}
			var compiler = processor.NewXPathCompiler();
			DeclareVariables2(dependecyVariables, variableSet, compiler);
			var selector = FormulaResource.GetSelector(expression, compiler);

			if (dts.XBRLAllDoc != null)
				selector.ContextItem = dts.XBRLAllDoc;
			else
				SetContextItemAllDoc(selector, dts.Instance.ThisXDocument.Root.GetXmlNode());

			// Parameters are bound without recording them, because the dictionary argument is
			// null.
			variableSet.BindParameters(selector, variableSet, null);
			List<FactItem> listFacts = null;

			foreach (var dependecyVariable in dependecyVariables)
			{
				if (variableSet.variableItems.Keys.Contains(dependecyVariable))
				{
					listFacts = variableSet.variableItems[dependecyVariable];
					foreach (var fact in listFacts)
					{
						// Each SetVariable call replaces the previous binding for the name, so the
						// variable ends up bound to the last fact in the list only.
						BindVariableValue(processor, variableSet, selector, dependecyVariable, fact);
					}
					if (listFacts.Count == 0)
					{
						// An empty fact list binds the empty sequence, always under the unprefixed
						// name, so that the declared variable still has a value.
						selector.SetVariable(new QName(dependecyVariable), new XdmValue(new ArrayList()));
					}
				}
				else if (variableSet.variableSequences.Keys.Contains(dependecyVariable))
				{
					var variableSequence = variableSet.variableSequences[dependecyVariable];
					var All = new List<FactItem>();
					// All sequences of the variable are joined into one sequence before binding.
					foreach (var listFact in variableSequence)
						All.AddRange(listFact);
					var variableAsSequenceEntries = new Dictionary<string, List<FactItem>>
						{
							{
								dependecyVariable, All
							}
						};
					BindVariableSequence(processor, selector, variableAsSequenceEntries);
				}
				else
				{
					var prefixVariableName = dependecyVariable.GetPrefix();
					if (gVCurrentEvaluationList.ContainsKey(dependecyVariable))
					{
						if (prefixVariableName.Length > 0)
							selector.SetVariable(new QName(namespaces[prefixVariableName], dependecyVariable), gVCurrentEvaluationList[dependecyVariable]);
						else
							selector.SetVariable(new QName(dependecyVariable), gVCurrentEvaluationList[dependecyVariable]);
					}
					else
					{
						var variable = GetVariable(dependecyVariable, variableSet);
						if (variable is GeneralVariable)
						{
							var variableSetArc1 = GetVariableSetArc(variableSet, variable);

							var vs = new List<FactItem>();
							if (variableSequences.ContainsKey(dependecyVariable))
							{
								foreach (var listFact in variableSequences[dependecyVariable])
									vs.AddRange(listFact);
							}
							// Add throws if the dependency name is already a key, so the
							// dictionary must not already hold this name at this point.
							variableAsSequenceEntries.Add(dependecyVariable, vs);
							BindGeneralVariable(variableSetArc1, variableSet, compiler, selector, null, variableAsSequenceEntries);
							// Clear empties the whole dictionary, not only the entry added above.
							// Any sequence entries this instance held before the call are gone
							// afterwards.
							variableAsSequenceEntries.Clear();
						}
					}
				}
			}
			//Expression evaluation
			return selector.Evaluate();
		}

		protected string EvaluateExpression(List<string> dependecyVariables, VariableSet variableSetArc, VariableSet variableSet, string expression)
		{
			var value = GetExpressionValue(dependecyVariables, variableSetArc, variableSet, expression);
			return value.ToString();
		}

		protected void DeclareVariables2(List<string> dependecyVariables, VariableSet variableSet, XPathCompiler compiler)
		{
			foreach (var namespace1 in variableSet.namespaces.Keys)
				compiler.DeclareNamespace(namespace1, variableSet.namespaces[namespace1]);

			foreach (var dependecyVariable in dependecyVariables)
			{
				var prefixVariableName = dependecyVariable.GetPrefix();
				if (prefixVariableName.Length > 0)
					compiler.DeclareVariable(new QName(variableSet.namespaces[prefixVariableName], dependecyVariable));
				else
					compiler.DeclareVariable(new QName(dependecyVariable));
			}
		}

		protected void BindVariableValue(Processor processor, VariableSet variableSet, XPathSelector selector, string variableName, FactItem item)
		{
			var prefixVariableName = variableName.GetPrefix();
			var value = processor.NewDocumentBuilder().Build(item.FactElement.ToXmlNode()).EnumerateAxis(XdmAxis.Child).GetFirst<XdmNode>();
			if (prefixVariableName.Length > 0)
				selector.SetVariable(new QName(variableSet.namespaces[prefixVariableName], variableName), value);
			else
				selector.SetVariable(new QName(variableName), value);
		}



		protected List<string> GetDependecyVariables(VariableSet variableSet, string thisVariableName)
		{
			var vertex = GetVertexThisVariable(variableSet, thisVariableName);
			var dependencyVariableSet = new List<string>();
			if (vertex != null)
			{
				// Out-edges point to the variables this one refers to. An unknown name gives an
				// empty list, and dependencyGraph must already be built.
				foreach (var dependecy in vertex.outEdges)
				{
					dependencyVariableSet.Add(dependecy.destination.name);
				}
			}
			return dependencyVariableSet;
		}

		protected Vertex GetVertexThisVariable(VariableSet variableSet, string thisVariableName)
		{
			foreach (var vertex in variableSet.dependencyGraph.vertices())
			{
				if (vertex.name.Equals(thisVariableName))
					return vertex;
			}
			return null;
		}

		/// <summary>
		/// Проверяет, покрывается ли аспект текущей фактовой переменной.
		/// </summary>
		/// <param name="factVariable"> Фактовая переменная. </param>
		/// <param name="aspect"> Имя аспекта. </param>
		/// <returns> True: если покрывается; False: если не покрывается; </returns>
		private bool IsAspectCovered(FactVariable factVariable, string aspect)
		{
			if (factVariable.CoveredAspects.Contains(aspect))
				return true;
			return false;
		}

		private string GetLocation(FactItem item)
		{
			var location = "not-tuple";
			if (dts.GetConceptByName(item.FactElement.Name.LocalName).SubstitutionGroup == Concept.EnumSubstitutionGroup.Tuple)
			{
				location = "tuple";
			}
			return location;
		}

		protected Resource GetResource(string resourceLabel, ExtendedLink extendedLinkParent, string genLink)
		{
			// Returns the first resource with this label whose link role matches; a null or blank
			// role accepts any.
			foreach (var node in extendedLinkParent.ParentDocument.ExtendedLinks)
			{
				foreach (var resource in node.Resources)
				{
					if (resource.Label.Equals(resourceLabel))
					{
						if (string.IsNullOrWhiteSpace(genLink) || resource.ExtendedLinkParent.ExtendedLinkRole.ToString().Equals(genLink))
						{
							return resource;
						}
					}
				}
			}
			return null;
		}

		protected Resource GetResource(string resourceLabel, ExtendedLink extendedLinkParent)
		{
			return GetResource(resourceLabel, extendedLinkParent, null);
		}

		protected List<Resource> GetMessageResources(string resourceLabel, ExtendedLink extendedLinkParent)
		{
			// Collects every "message" resource with this label across all links of the document,
			// whatever their role.
			return extendedLinkParent.ParentDocument.ExtendedLinks.SelectMany(lnk => lnk.Resources).Where(res => res.Label.Equals(resourceLabel) && res.LocalName.Equals("message")).ToList();
		}

		protected Locator GetLocator(Arc arc, string label)
		{
			// Returns the first locator with this label from any link, whatever its role.
			foreach (var node in arc.ExtendedLinkParent.ParentDocument.ExtendedLinks)
			{
				foreach (var locator in node.Locators)
				{
					// Нам нужны только элементы, у которых в label совпадают значения fromId (toId) и label, например label="oc" и arcToId="oc".
					if (label.Equals(locator.Label))
						return locator;
				}
			}
			return null;
		}

		/// <summary>
		/// Convert to IEnumerable to List.
		/// </summary>
		/// <returns>List cast from IEnumerable.</returns>
		protected static List<List<FactItem>> ConvertToList(List<IEnumerable<FactItem>> cartesianProductMembersAllClone)
		{
			var listCartesianProductMembersAllClone = new List<List<FactItem>>();
			foreach (var element in cartesianProductMembersAllClone)
			{
				listCartesianProductMembersAllClone.Add(element.ToList());
			}
			return listCartesianProductMembersAllClone;
		}

		/* creates vertices for each variable set and store them in a variableNames list.*/
		protected void AddVertices(Graph g)
		{
			foreach (var variableSet in VariableSetArcs)
			{
				var v = new Vertex(variableSet.Name);
				g.addVertex(v);
			}
		}

		protected void AddEdges(Graph g)
		{
			foreach (var variableSet in VariableSetArcs)
			{
				if (variableSet.Variable.Name.LocalName.Equals("factVariable"))
				{
					var factVariable = GetFactVariable(variableSet.Name, this);
					foreach (var filter in factVariable.Filters)
					{
						//ignore concept name filter
						if ((filter.GetType().FullName == "ZALRELIN.Tapioca.Formula.Filters.ConceptNameFilter") || (filter.GetType().FullName == "ZALRELIN.Tapioca.Formula.Filters.ExplicitDimensionFilter") || (filter.GetType().FullName == "ZALRELIN.Tapioca.Formula.Filters.AspectCoverFilter"))
							continue;
						foreach (var v in g.vertices())
						{
							// The name is searched anywhere in the serialized filter element, with
							// no leading "$" required and ignoring case, so it also matches inside
							// other words or attribute text. The name is put into the pattern
							// unescaped, so regex characters in it act as pattern syntax.
							var expr = v.name + @"(\W+)"; // scanning any chars: (...\$your_variable[^\w]...)
							if (System.Text.RegularExpressions.Regex.IsMatch(filter.ResourceXElement.ToString(), expr,
																			 System.Text.RegularExpressions.RegexOptions.IgnoreCase))
								g.addEdge(variableSet.Name, v.name);
						}
					}
				}
				if (variableSet.Variable.Name.LocalName.Equals("generalVariable"))
				{
					var generalVariable = GetGeneralVariable(this, variableSet);
					foreach (var v in g.vertices())
					{
						// A vertex name counts only when it follows "$" and is itself followed by
						// a non-word character or the end of the string, so in "$a + $b" both a
						// and b get an edge. Matching ignores case.
						var expr = @"(?<=\$)" + v.name + @"(\W+|$)"; // scanning any chars: (...\$your_variable[^\w]...)
						if (System.Text.RegularExpressions.Regex.IsMatch(generalVariable.Select, expr,
																		 System.Text.RegularExpressions.RegexOptions.IgnoreCase))
							g.addEdge(variableSet.Name, v.name);
					}
				}
			}
		}
	}
}
