/*
 * Defines the base aspect type and a factory that turns a parsed formula aspect description into
 * one of the concrete aspect classes. Each subclass overrides Name, Value and Labels. The base
 * leaves Name and Value null and returns a fresh empty list for Labels. It keeps the information
 * provider that subclasses use to look up concepts and their labels.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using XBRLConverter.XML;
using XBRLConverter.XML.xbrl_org_2008_formula;

namespace XBRLConverter.Taxonomy.Aspect
{
    public class Aspect
    {
        /// <summary>
        /// Название
        /// </summary>
        public virtual string Name { get; }
        /// <summary>
        /// Значение
        /// </summary>
        public virtual XmlNode[] Value { get; }

        /// <summary>
        /// Текстовые соответствия
        /// </summary>
        public virtual List<string> Labels { get { return new List<string>(); } }

        /// <summary>
        /// Assigned once in the constructor; subclasses reach the taxonomy through
        /// Taxonomy.Taxonomy to resolve concepts and labels.
        /// </summary>
        public IInformationProvider Taxonomy { get; private set; }

        /// <summary>
        /// Конструктор аспекта
        /// </summary>
        /// <param name="taxonomy"></param>
        protected Aspect(IInformationProvider taxonomy)
        {
            Taxonomy = taxonomy;
        }

        /// <summary>
        /// Фабрика объекта Aspect
        /// </summary>
        /// <param name="aspect">Описание аспекта таблицы</param>
        /// <returns></returns>
        public static Aspect Create(IInformationProvider taxonomy, abstractaspecttype aspect)
        {
            Aspect result = null;
            // Type checks run in this order. The dimension branch covers both explicit and typed
            // dimensions, which AspectDimension.Create dispatches further.
            if (aspect is aspectsAbstractaspectConcept)
            {
                result = AspectConcept.Create(taxonomy, (aspectsAbstractaspectConcept)aspect);
            }
            else if (aspect is aspectsAbstractaspectEntityIdentifier)
            {
                result = AspectEntityIdentifier.Create(taxonomy, (aspectsAbstractaspectEntityIdentifier)aspect);
            }
            else if (aspect is aspectsAbstractaspectPeriod)
            {
                result = AspectPeriod.Create(taxonomy, (aspectsAbstractaspectPeriod)aspect);
            }
            else if (aspect is aspectsAbstractaspectUnit)
            {
                result = AspectUnit.Create(taxonomy, (aspectsAbstractaspectUnit)aspect);
            }
            else if (aspect is abstractdimensionaspecttype)
            {
                result = AspectDimension.Create(taxonomy, (abstractdimensionaspecttype)aspect);
            }
            else if (aspect is abstractoccaspecttype)
            {
                // OCC aspects and any unmatched type both throw NotImplementedException carrying
                // the runtime type name. A null aspect matches no branch and fails with
                // NullReferenceException at GetType.
                throw new NotImplementedException(aspect.GetType().ToString());
            }
            else throw new NotImplementedException(aspect.GetType().ToString());
            return result;
        }
    }
}
