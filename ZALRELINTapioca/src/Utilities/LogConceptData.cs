using System;
using ZALRELIN.Tapioca.Instance;
using ZALRELIN.Tapioca.Taxonomy;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Данные о концепте, которые нужны для записи в журнал.
    /// </summary>
    [Serializable]
    public class LogConceptData
    {

        /// <summary>
        /// Пространство имен концепта
        /// </summary>
        public string ConceptNamespace
        {
            get;
            set;
        }

        /// <summary>
        /// Название концепта
        /// </summary>
        public string ConceptName
        {
            get;
            set;
        }

        /// <summary>
        /// Идентификатор концепта
        /// </summary>
        public string ConceptId
        {
            get;
            set;
        }

        /// <summary>
        /// Наименование концепта
        /// </summary>
        public string Label
        {
            get;
            set;
        }

        /// <summary>
        /// Отображаемое имя - метка при наличии, иначе название концепта
        /// </summary>
        /// <returns></returns>
        public string GetBestDescription()
        {
            // An empty label counts as missing, the same as null.
            if (string.IsNullOrEmpty(Label))
            {
                return ConceptName;
            }
            else
            {
                return Label;
            }
        }

        /// <summary>
        /// Данные из концепта
        /// </summary>
        /// <param name="concept"></param>
        public void LoadData(Concept concept)
        {
            // A null concept leaves every field unchanged. Label is never set here.
            if (concept != null)
            {
                ConceptId = concept.Id;
                // The schema element's parent must be an XmlSchema, otherwise the cast throws
                // InvalidCastException.
                ConceptNamespace = ((System.Xml.Schema.XmlSchema)concept.SchemaElement.Parent).TargetNamespace;
                ConceptName = concept.Name;
            }
        }
    }
}
