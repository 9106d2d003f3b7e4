using System.Xml;
using Wmhelp.XPath2;

namespace XBRLConverter.Expression
{
    /// <summary>
    /// Makes the context item of an XPath 2.0 evaluation from a node.
    /// </summary>
    public class XPath2ExpressionContextFactory : IExpressionContextFactory
    {
        private static readonly XPath2ExpressionContextFactory _instance = new XPath2ExpressionContextFactory();

        public static XPath2ExpressionContextFactory Instance
        {
            get { return _instance; }
        }

        public IContextProvider GetExpressionContext(XmlNode node)
        {
            return new NodeProvider(node.CreateNavigator());
        }
    }
}
