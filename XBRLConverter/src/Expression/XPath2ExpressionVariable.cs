using System.Xml;

namespace XBRLConverter.Expression
{
    /// <summary>
    /// A variable of an XPath 2.0 expression, bound by its qualified name ($prefix:name).
    /// </summary>
    public class XPath2ExpressionVariable : IExpressionVariable
    {
        public XmlQualifiedName Name { get; private set; }
        public IGetXdmValue Value { get; private set; }
        public bool BindAsSequence { get; private set; }

        public XPath2ExpressionVariable(XmlQualifiedName name, IGetXdmValue value, bool bindAsSequence)
        {
            Name = name;
            Value = value;
            BindAsSequence = bindAsSequence;
        }
    }
}
