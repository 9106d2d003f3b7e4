using System;
using ZALRELIN.Tapioca.Instance;
using ZALRELIN.Tapioca.Taxonomy;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Данные о явном измерении или элементе типизированного измерения.
    /// </summary>
    [Serializable]
    public class LogContextDimensionData
    {
        /// <summary>
        /// Группа размерности - scenario или segment
        /// </summary>
        public string DimensionGroup
        {
            get;
            set;
        }

        /// <summary>
        /// Тип измерения - explicitMember или typedMember
        /// </summary>
        public string AxisType
        {
            get;
            set;
        }

        /// <summary>
        /// Ось
        /// </summary>
        public LogConceptData AxisConcept { get; set; }

        /// <summary>
        /// Значение измерения
        /// </summary>
        public LogConceptData AxisCoordinate { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public LogContextDimensionData()
        {
            // Both objects are created here so that callers, including nested object initializers,
            // can set their properties without null checks.
            AxisConcept = new LogConceptData();
            AxisCoordinate = new LogConceptData();
        }
    }
}
