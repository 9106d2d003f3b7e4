using ZALRELIN.Tapioca.Instance;
using ZALRELIN.Tapioca.Taxonomy;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Данные о проверке с проверкой сходства в части calculations для элемента, 
    /// являющегося слагаемым в вычисляемом элементе (summation-item)
    /// </summary>
    public class LogCalculationsContributionItemInfo : LogFactInfo
    {
        // Округленное значение слагаемого
        public double? roundedValue
        {
            get;
            set;
        }

        /// <summary>
        /// Weight of the calculation arc for this contributor.
        /// </summary>
        public double weight
        {
			get;
			set;
		}

        /// <summary>
        /// Replaces the objects the base constructor already created.
        /// </summary>
        public LogCalculationsContributionItemInfo()
            : base()
        {
            Concept = new LogConceptData();
            Context = new LogContextData();
        }
    }

}
