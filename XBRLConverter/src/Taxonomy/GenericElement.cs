/*
 * Base node of the in-memory taxonomy tree. Each element keeps its owning TaxonomyXBRL, the parsed
 * XML object it was built from, a Parent and a lazily created Children list. The static factories
 * turn parsed objects into the matching subclass by runtime type and attach the result to an
 * optional parent. Subclasses later call GetParentOfType to reach their enclosing TaxonomyFile,
 * for example to build href values.
 */
using System;
using System.Collections.Generic;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;
using XBRLConverter.XML.www_xbrl_org_2003_XLink;
using XBRLConverter.XML.xbrl_org_2008_filter_dimension;
using XBRLConverter.XML.xbrl_org_2008_generic;
using XBRLConverter.XML.xbrl_org_2008_label;
using XBRLConverter.XML.xbrl_org_2008_variable;
using www_w3_org_1999_xlink = XBRLConverter.XML.www_w3_org_1999_xlink;
using www_xbrl_org_2003_XLink = XBRLConverter.XML.www_xbrl_org_2003_XLink;
using XBRLConverter.Taxonomy.Filters;

namespace XBRLConverter.Taxonomy
{  
    public class GenericElement : IElement, IParentChild
    {
        /// <summary>
        /// Created on first access to Children, so nodes that never get children allocate no list.
        /// </summary>
        List<IParentChild> _children;
        public IParentChild Parent { get; set; }
        public List<IParentChild> Children
        {
            get
            {
                if (_children == null) _children = new List<IParentChild>();
                return _children;
            }
        }

        /// <summary>
        /// Sets Parent before appending; it neither checks for duplicates nor detaches the child
        /// from a previous parent's list.
        /// </summary>
        public void AddChild(IParentChild newChild)
        {
            newChild.Parent = this;
            Children.Add(newChild);
        }

        /// <summary>
        /// List.Remove drops only the first occurrence, and Parent is cleared even if the child was
        /// not in this list.
        /// </summary>
        public void RemoveChild(IParentChild newChild)
        {
            newChild.Parent = null;
            Children.Remove(newChild);
        }

        private TaxonomyXBRL _taxonomyXBRL;
        public TaxonomyXBRL Taxonomy
        {
            get { return _taxonomyXBRL; }
        }

        /// <summary>
        /// Protected: outside code goes through the factories or subclass constructors.
        /// ElementObject may be null, as it is for TaxonomyFile.
        /// </summary>
        protected GenericElement(TaxonomyXBRL taxonomy, object element)
        {
            _taxonomyXBRL = taxonomy;
            ElementObject = element;
        }

        /// <summary>
        /// Фабричный метод создания объектов файлов таксономии
        /// </summary>
        /// <param name="taxonomy">таксономия в которой находится файл</param>
        /// <param name="fileName">имя файла</param>
        /// <param name="directortName">полный путь к директории</param>
        /// <returns></returns>
        public static IElement CreateTaxonomyElementFile(TaxonomyXBRL taxonomy, string fileName, string directortName, IParentChild parent = null)
        {
            IElement result = new TaxonomyFile(taxonomy, fileName, directortName);
            if (parent != null) parent.AddChild(result);
            return result;
        }

        /// <summary>
        /// Фабричный метод создания объектов таксономии
        /// </summary>
        /// <param name="taxonomy">таксономия к которой относится элемент</param>
        /// <param name="element">объект элемента XSD</param>
        /// <returns>объект элемента таксономии</returns>
        public static IElement CreateTaxonomyElement(TaxonomyXBRL taxonomy, object element, IParentChild parent = null)
        {
            IElement result = null;

            // Order matters. Both label kinds and extendedParameter are accepted by Resource's
            // constructor, and presentation and definition arcs by Arc's constructor. Testing the
            // broader resourceType or arcType first would turn them into a plain Resource or Arc.
            if (element is www_w3_org_1999_xlink.locatorType)
            {
                var locator = (element as www_w3_org_1999_xlink.locatorType);
                result = Locator.CreateTaxonomyElement(taxonomy, locator);
            }
            else if (element is XBRLConverter.XML.www_xbrl_org_2003_linkbase.label)
            {
                result = new Label(taxonomy, element as XBRLConverter.XML.www_xbrl_org_2003_linkbase.label);
            }
            else if (element is XBRLConverter.XML.xbrl_org_2008_label.label)
            {
                result = new Label(taxonomy, element as XBRLConverter.XML.xbrl_org_2008_label.label);
            }
            else if (element is XBRLConverter.XML.xbrl_org_2008_variable.extendedParameter)
            {
                result = new Parameter(taxonomy, element as XBRLConverter.XML.xbrl_org_2008_variable.extendedParameter);
            }
            else if (element is XBRLConverter.XML.xbrl_org_2008_variable.resourcetype &&
                    (element is XBRLConverter.XML.xbrl_org_2008_filter_dimension.explicitDimension ||
                     element is XBRLConverter.XML.xbrl_org_2008_filter_dimension.typedDimension))
            {
                // Only explicit and typed dimension filters become Filter objects here; other
                // variable-namespace resources fall through to the later checks.
                result = Filter.CreateFilter(taxonomy, element as resourcetype);
            }
            else if (element is www_xbrl_org_2003_XLink.resourceType)
            {
                result = new Resource(taxonomy, element as www_xbrl_org_2003_XLink.resourceType);
            }
            else if (element is XBRLConverter.XML.www_xbrl_org_2003_linkbase.presentationArc)
            {
                result = new PresentationArc(taxonomy, element as XBRLConverter.XML.www_xbrl_org_2003_linkbase.presentationArc);
            }
            else if (element is XBRLConverter.XML.www_xbrl_org_2003_linkbase.definitionArc)
            {
                result = new DefinitionArc(taxonomy, element as XBRLConverter.XML.www_xbrl_org_2003_linkbase.definitionArc);
            }
            else if (element is www_xbrl_org_2003_XLink.arcType)
            {
                result = new Arc(taxonomy, element as www_xbrl_org_2003_XLink.arcType);
            }
            else if (element is XBRLConverter.XML.xbrl_org_2008_generic.extendedType)
            {
                result = new Link(taxonomy, element as XBRLConverter.XML.xbrl_org_2008_generic.extendedType);
            }
            else
            {
                // Anything unrecognised is still wrapped as a plain GenericElement holding the raw
                // object.
                result = new GenericElement(taxonomy, element);
            }

            if (parent != null) parent.AddChild(result);
            return result;
        }


        public System.Type ElementType
        {
            // Reading this on a node built with a null object, such as a TaxonomyFile, throws
            // NullReferenceException.
            get {return this.ElementObject.GetType();}
        }

        public object ElementObject { get; private set; }

        /// <summary>
        /// Starts from Parent, not from this node, and returns the nearest ancestor of type T. It
        /// returns default(T), which is null for classes and interfaces, when the root is reached
        /// without a match.
        /// </summary>
        public T GetParentOfType<T>()
        {
            T parent = default(T);
            
            var currentParent = Parent;
            bool have = false;
            while (currentParent != null && !have)
            {
                if (currentParent is T)
                {
                    have = true;
                    parent = (T)currentParent;
                    break;
                }
                currentParent = currentParent.Parent;
            }
            return parent;
        }
    }
}
