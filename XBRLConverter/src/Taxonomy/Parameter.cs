/*
 * Models a formula parameter whose value comes from evaluating its Select XPath 2 expression.
 * Values are kept per instance-document node, with a null document standing for the taxonomy's
 * empty instance document. GetValue returns a stored value or evaluates Select afresh; only
 * SetValue stores one. Evaluation resolves each variable referenced in Select to another parameter
 * of the taxonomy and first gets that parameter's value for the same document, so dependent
 * parameters are evaluated recursively.
 */
using XBRLConverter.XML.xbrl_org_2008_variable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using XBRLConverter.Utilities;
using XBRLConverter.Expression;
using XBRLConverter.Taxonomy;

namespace XBRLConverter.Taxonomy
{
    public class Parameter : Resource
    {
        /// <summary>
        /// XmlNode keys compare by reference, so two separately loaded copies of the same document
        /// get separate entries.
        /// </summary>
        Dictionary<XmlNode, XPath2Value> _valuesDict = new Dictionary<XmlNode, XPath2Value>();
        public Parameter(TaxonomyXBRL taxonomy, extendedParameter par)
            : base(taxonomy, par)
        {
            this.Name = par.name;
            this.Select = par.select;
            this.Required = par.required;
            this.As = par.@as;
        }

        public XmlQualifiedName Name { get; set; }
        public string Select { get; set; }
        public bool Required { get; set; }
        public XmlQualifiedName As { get; set; }

        public XPath2Value GetValue(XmlNode instanceDocument = null)
        {
            XPath2Value result = null;
            var instanceDoc = instanceDocument == null ? Taxonomy.EmptyInstanceDocument : instanceDocument;

            _valuesDict.TryGetValue(instanceDoc, out result);
            // A stored null counts as missing and also leads to evaluation.
            return result != null ? result : EvaluateValue(instanceDoc);
        }

        public void SetValue(XPath2Value value, XmlNode instanceDocument=null)
        {
            var instanceDoc = instanceDocument == null ? Taxonomy.EmptyInstanceDocument : instanceDocument;
            if (_valuesDict.Keys.Contains(instanceDoc))
                _valuesDict[instanceDoc] = value;
            else
                _valuesDict.Add(instanceDoc, value);
        }

        public void ClearValues()
        {
            _valuesDict.Clear();
        }

        /// <summary>
        /// Removes only this document's entry; values for other documents stay.
        /// </summary>
        public void ClearValue(XmlNode instanceDocument = null)
        {
            var instanceDoc = instanceDocument == null ? Taxonomy.EmptyInstanceDocument : instanceDocument;
            if (_valuesDict.Keys.Contains(instanceDoc))
                _valuesDict.Remove(instanceDoc);
        }

        // sets values and calculates the XPath2Value of the Select expression
        private XPath2Value EvaluateValue(XmlNode context)
        {
            IExpressionContextFactory contextFactory = XPath2ExpressionContextFactory.Instance;
            IExpressionFactory eFactory = XPath2ExpressionFactory.Instance;
            eFactory.Namespaces = Taxonomy.NamsepaceManager;

            //find referenced variables
            List<IExpressionVariable> varibales = new List<IExpressionVariable>();
            List<string> vars = Select.GetVaribles();
            if (vars.Any())
            {
                foreach (var variable in vars)
                {
                    XmlQualifiedName qname = null;
                    string prefix = variable.GetPrefix();
                    string localName = variable.GetLocalName();
                    // A prefixed name is resolved through the taxonomy's namespace manager; an
                    // unprefixed one becomes a QName in no namespace.
                    if (prefix != string.Empty)
                    {
                        string varNamesapece = Taxonomy.NamsepaceManager.LookupNamespace(prefix);
                        qname = new XmlQualifiedName(localName, varNamesapece);
                    }
                    else
                    {
                        qname = new XmlQualifiedName(variable);
                    }
                    var parameter = Taxonomy.GetParameterByQname(qname);
                    // Referenced names that match no parameter are left out of the variable list.
                    if (parameter != null)
                    {
                       varibales.Add(new XPath2ExpressionVariable(qname, parameter.GetValue(context), false));
                    }
                }
            }

            var expr = XPath2ExpressionFactory.Instance.GetExpression(Select);
            // The same context node serves as the key the dependencies were looked up with and as
            // the expression's context.
            return expr.EvaluateExpression(XPath2ExpressionContextFactory.Instance.GetExpressionContext(context), varibales); 
        }
    }
}
