using System.Collections.Generic;
using System.Xml;
using Wmhelp.XPath2;

namespace XBRLConverter.Expression
{
    /// <summary>
    /// A compiled expression, evaluated against a context item with bound variables.
    /// </summary>
    public interface IExpression
    {
        XPath2Value EvaluateExpression(IContextProvider context, List<IExpressionVariable> variables);
        T EvaluateExpression<T>(IContextProvider context, List<IExpressionVariable> variables);
    }

    /// <summary>
    /// Compiles expressions; prefixes in them resolve through Namespaces.
    /// </summary>
    public interface IExpressionFactory
    {
        XmlNamespaceManager Namespaces { set; }
        IExpression GetExpression(string expression);
    }

    /// <summary>
    /// Makes the context item of an evaluation from a node of a document.
    /// </summary>
    public interface IExpressionContextFactory
    {
        IContextProvider GetExpressionContext(XmlNode node);
    }

    /// <summary>
    /// A variable bound by name in an expression.
    /// </summary>
    public interface IExpressionVariable
    {
    }

    /// <summary>
    /// A value that can be bound to a variable of an XPath 2.0 expression.
    /// </summary>
    public interface IGetXdmValue
    {
        object GetXdmValue();
    }
}
