using ZALRELIN.Tapioca.Instance;
using ZALRELIN.Tapioca.Taxonomy;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Данные о факте - значение и атрибуты. Используется для представления данных при просмотре журнала.
    /// </summary>
    public class LogFactInfo
    {
        /// <summary>
        /// Концепт
        /// </summary>
        public LogConceptData Concept
        {
            get;
            set;
        }

        /// <summary>
        /// Контекст
        /// </summary>
        public LogContextData Context
        {
            get;
            set;
        }

        /// <summary>
        /// Значение
        /// </summary>
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Роль метки
        /// </summary>
        public string LabelRole
        {
            get;
            set;
        }

        /// <summary>
        /// Concept and Context are never null after construction.
        /// </summary>
        public LogFactInfo()
        {
            Concept = new LogConceptData();
            Context = new LogContextData();
        }
    }
}
