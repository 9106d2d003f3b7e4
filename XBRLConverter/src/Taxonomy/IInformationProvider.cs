/*
 * Contract exposing a taxonomy and an instance node, evaluating expression strings and listing
 * open aspect nodes.
 */
using System.Collections.Generic;
using System.Xml;

namespace XBRLConverter.Taxonomy
{
    public interface IInformationProvider
    {
        ITaxonomyXBRL Taxonomy { get; }
        string EvaluateExpression(string expression);
        List<TupleOpenAspectNode> GetOpenAspects(string aspectName, IParentChild parentNode);
        XmlNode InstanceDocument { get; }
    }
}
