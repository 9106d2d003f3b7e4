using System.Xml;

namespace XBRLConverter.Expression
{
    /// <summary>
    /// Compiles XPath 2.0 expressions. The shared Instance keeps the last namespace manager set on
    /// it.
    /// </summary>
    public class XPath2ExpressionFactory : IExpressionFactory
    {
        private static readonly XPath2ExpressionFactory _instance = new XPath2ExpressionFactory();

        public static XPath2ExpressionFactory Instance
        {
            get { return _instance; }
        }

        public XmlNamespaceManager Namespaces { get; set; }

        public IExpression GetExpression(string expression)
        {
            return new XPath2Expression(Wmhelp.XPath2.XPath2Expression.Compile(expression, Namespaces));
        }
    }
}
