/*
 * Base for dimension aspects. It holds the dimension's qualified name, uses its text form as the
 * aspect name, and resolves the dimension concept's Russian standard labels through the taxonomy.
 * Create sends explicit and typed dimension descriptions to their own subclasses and rejects any
 * other type with ArgumentException. The two protected constructors serve subclasses built either
 * from a parsed description or from a bare qname.
 */
using System.Collections.Generic;
using System.Xml;
using XBRLConverter.XML;
using XBRLConverter.XML.xbrl_org_2008_formula;

namespace XBRLConverter.Taxonomy.Aspect
{
    public class AspectDimension : Aspect
    {
        /// <summary>
        /// Название
        /// </summary>
        public override string Name
        {
            get
            {
                // The name is the full XmlQualifiedName text, namespace included; for example,
                // Region in namespace urn:x gives "urn:x:Region".
                return Dimension.ToString();
            }
        }

        /// <summary>
        /// Описание
        /// </summary>
        public override List<string> Labels
        {
            get
            {
                // Without a dimension qname, the base's empty list is returned instead of a
                // taxonomy lookup.
                if (Dimension != null)
                {
                    IConcept concept = Taxonomy.Taxonomy.GetConceptByQname(Dimension);
                    List<string> result = Taxonomy.Taxonomy.GetConceptLabelByHref(concept.href, "ru", "http://www.xbrl.org/2003/role/label");
                    return result;
                }
                else
                    return base.Labels;
            }
        }

        public XmlQualifiedName Dimension { get; private set; }

        protected AspectDimension(IInformationProvider taxonomy, XmlQualifiedName dimension)
            : base(taxonomy)
        {
            Dimension = dimension;
        }

        protected AspectDimension(IInformationProvider taxonomy, abstractdimensionaspecttype aspect)
            : base(taxonomy)
        {
            Dimension = aspect.dimension;
        }

        public static AspectDimension Create(IInformationProvider taxonomy, abstractdimensionaspecttype aspect)
        {
            if (aspect is explicitDimension)
            {
                return AspectExplicitDimension.Create(taxonomy, (explicitDimension)aspect);
            }
            else if (aspect is typedDimension)
            {
                return AspectTypedDimension.Create(taxonomy, (typedDimension)aspect);
            }
            // Reached only when the description is neither an explicit nor a typed dimension.
            throw new System.ArgumentException(string.Format("Некорректный тип {0}", aspect.GetType()));
        }
    }
}
