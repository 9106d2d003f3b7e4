/*
 * Represents the entity identifier aspect as a fixed string taken from the description's value.
 * Value returns a one-element array holding that string as a text node. The class defines no
 * labels of its own, so Labels stays the base's empty list.
 */
using System.Xml;
using XBRLConverter.XML;
using XBRLConverter.XML.xbrl_org_2008_formula;

namespace XBRLConverter.Taxonomy.Aspect
{
    public class AspectEntityIdentifier : Aspect
    {
        public override string Name { get { return "entityIdentifier"; } }
        public override XmlNode[] Value
        {
            get
            {
                // A new document is made on every read, so each call returns a fresh, separate
                // node.
                XmlDocument doc = new XmlDocument();
                XmlText tn = doc.CreateTextNode(EntityIdentifierValue);
                return new XmlNode[] { tn };
            }
        }
        
        /// <summary>
        /// Идентификатор организации
        /// </summary>
        public string EntityIdentifierValue { get; private set; }

        /// <summary>
        /// Конструктор аспекта entityIdentifier
        /// </summary>
        /// <param name="value">идентификация фирмы</param>
        public AspectEntityIdentifier(IInformationProvider taxonomy, string value)
            : base(taxonomy)
        {
            EntityIdentifierValue = value;
        }

        public static AspectEntityIdentifier Create(IInformationProvider taxonomy, aspectsAbstractaspectEntityIdentifier aspect)
        {
            return new AspectEntityIdentifier(taxonomy, aspect.value);
        }
    }
}
