using System;
using System.Collections.Generic;
using System.Xml;
using Wmhelp.XPath2;

namespace XBRLConverter.Expression
{
    /// <summary>
    /// An XPath 2.0 expression compiled by the XPath2 package.
    /// </summary>
    public class XPath2Expression : IExpression
    {
        private Wmhelp.XPath2.XPath2Expression _expression;

        public XPath2Expression(Wmhelp.XPath2.XPath2Expression expression)
        {
            _expression = expression;
        }

        public XPath2Value EvaluateExpression(IContextProvider context, List<IExpressionVariable> variables)
        {
            var values = new Dictionary<XmlQualifiedName, object>();
            foreach (XPath2ExpressionVariable variable in variables)
            {
                values[variable.Name] = variable.Value.GetXdmValue();
            }
            return new XPath2Value(_expression.Evaluate(context, values));
        }

        /// <summary>
        /// For string the result is the string value of XPath2Value; any other type is a cast of the
        /// value itself.
        /// </summary>
        public T EvaluateExpression<T>(IContextProvider context, List<IExpressionVariable> variables)
        {
            XPath2Value value = EvaluateExpression(context, variables);
            if (typeof(T) == typeof(string))
                return (T)(object)value.ToString();
            return (T)value.Value;
        }
    }
}
