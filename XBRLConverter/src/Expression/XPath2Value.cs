using System.Linq;
using Wmhelp.XPath2;

namespace XBRLConverter.Expression
{
    /// <summary>
    /// The result of an XPath 2.0 evaluation: an atomic value or a sequence.
    /// </summary>
    public class XPath2Value : IGetXdmValue
    {
        public object Value { get; private set; }

        public XPath2Value(object value)
        {
            Value = value;
        }

        /// <summary>
        /// A sequence is handed on as a copy, so that binding it again does not use up this one.
        /// </summary>
        public object GetXdmValue()
        {
            XPath2NodeIterator iterator = Value as XPath2NodeIterator;
            return iterator != null ? iterator.Clone() : Value;
        }

        /// <summary>
        /// The XPath string value: that of an atomic value, or the values of a sequence's items separated
        /// by spaces; null for an empty sequence.
        /// </summary>
        public override string ToString()
        {
            XPath2NodeIterator iterator = Value as XPath2NodeIterator;
            if (iterator == null)
                return Value == null ? null : XPath2Convert.ToString(Value);
            var items = iterator.Clone().ToList();
            return items.Any() ? string.Join(" ", items.Select(p => p.Value)) : null;
        }
    }
}
