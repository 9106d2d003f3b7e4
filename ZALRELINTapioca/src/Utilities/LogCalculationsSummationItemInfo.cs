/*
 * Log record for a calculation check's summation item: its rounded reported value, the value
 * computed from its contributors, and the list of those contributing items.
 */
using System.Collections.Generic;

using ZALRELIN.Tapioca.Instance;
using ZALRELIN.Tapioca.Taxonomy;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Данные о проверке с проверкой сходства в части calculations для вычисляемого элемента (summation-item)
    /// </summary>
    public class LogCalculationsSummationItemInfo : LogFactInfo
    {
        public double roundedValue
        {
            get;
            set;
        }

        public double? calculatedValue
        {
            get;
            set;
        }

        public List<LogCalculationsContributionItemInfo> contrubutors
        {
            get;
            set;
        }

        public LogCalculationsSummationItemInfo()
            : base()
        {
            Concept = new LogConceptData();
            Context = new LogContextData();
            // Starts with an empty contributor list so callers can append without a null check.
            contrubutors = new List<LogCalculationsContributionItemInfo>();
        }
    }
}
