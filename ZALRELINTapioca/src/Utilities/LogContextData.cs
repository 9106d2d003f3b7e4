/*
 * Holds a context's period and dimensions in a flat form for log display, filled from either a
 * Diwen.Xbrl context or the library's own instance context. Both loaders turn the period into
 * FirstDate and an optional SecondDate, and turn each explicit or typed member into a
 * LogContextDimensionData in ContextAxis. ToString, GetTimeAsSimpleString and
 * GetDimensionsDescription then render those fields as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Diwen.Xbrl;
using System.Xml;
using ZALRELIN.Tapioca.Instance;
using ZALRELIN.Tapioca.Taxonomy;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Данные о контексте
    /// </summary>
    [Serializable]
    public class LogContextData
    {
	// Cписок для хранения измерений контекста
        public List<LogContextDimensionData> ContextAxis { get; private set; }

        /// <summary>
        /// ContextAxis is created here and can only be read from outside, since its setter is
        /// private.
        /// </summary>
        public LogContextData()
        {
            ContextAxis = new List<LogContextDimensionData>();
        }

        /// <summary>
        /// Идентификатор контекста
        /// </summary>
        public string ContextRefName
        {
            get;
            set;
        }
        /// <summary>
        /// Первая (основная) дата
        /// </summary>
        public DateTime? FirstDate
        {
            get;
            set;
        }
        /// <summary>
        /// Вторая дата, необязательный параметр
        /// </summary>
        public DateTime? SecondDate
        {
            get;
            set;
        }

        /// <summary>
        /// Данные из контекста Diwen Xbrl
        /// </summary>
        /// <param name="context"></param>
        public void LoadData(Diwen.Xbrl.Context context, XmlNamespaceManager nsManager)
        {
            // Dates are reset first so a reused object keeps no period from an earlier load.
            // DateTime.MinValue counts as an absent date, and an instant period wins over start
            // and end dates.
            FirstDate = null;
            SecondDate = null;
            if (context.Period.Instant != DateTime.MinValue)
            {
                FirstDate = context.Period.Instant;
            }
            else
            {
                if (context.Period.StartDate != DateTime.MinValue)
                {
                    FirstDate = context.Period.StartDate;
                }
                if (context.Period.EndDate != DateTime.MinValue)
                {
                    SecondDate = context.Period.EndDate;
                }
            }

            // Unlike the Tapioca overload, this one neither sets ContextRefName nor clears
            // ContextAxis, so members are appended to what the list already holds. Scenario
            // members are added before segment members, and explicit members before typed ones.
            if (context.Scenario != null)
            {
                foreach (Diwen.Xbrl.ExplicitMember axis in context.Scenario.ExplicitMembers)
                {
                    ContextAxis.Add(GetExplictAxisDimension("scenario", axis));
                }
                foreach (Diwen.Xbrl.TypedMember m in context.Scenario.TypedMembers)
                {
                    ContextAxis.Add(GetTypedAxisDimension("scenario", m));
                }
            }

            if (context.Entity != null && context.Entity.Segment != null)
            {
                foreach (Diwen.Xbrl.ExplicitMember axis in context.Entity.Segment.ExplicitMembers)
                {
                    ContextAxis.Add(GetExplictAxisDimension("segment", axis));
                }
                foreach (Diwen.Xbrl.TypedMember m in context.Entity.Segment.TypedMembers)
                {
                    ContextAxis.Add(GetTypedAxisDimension("segment", m));
                }
            }
        }

        /// <summary>
        /// Данные из контекста Tapioca XBRL
        /// </summary>
        /// <param name="context"></param>
        public void LoadData(ZALRELIN.Tapioca.Instance.Context context)
        {
            // A null context leaves the object unchanged.
            if (context == null)
                return;

            ContextRefName = context.Id;
            // An instant context puts its date in FirstDate only, while a duration puts its start
            // in FirstDate and its end in SecondDate.
            if (context.IsInstantPeriod)
            {
                FirstDate = context.InstantDate;
                SecondDate = null;
            }
            else
            {
                FirstDate = context.PeriodStartDate;
                SecondDate = context.PeriodEndDate;
            }
            // The list is cleared before reloading, and segment members are added before scenario
            // members. DimensionGroup is left unset on this path.
            ContextAxis.Clear();

            if (context.SegmentElement != null)
            {
                LoadDimensionsFromSource(context.SegmentElement);
            }
            if (context.ScenarioElement != null)
            {
                LoadDimensionsFromSource(context.ScenarioElement);

            }
        }

        /// <summary>
        /// Walks the direct children of a segment or scenario element and keeps only explicitMember
        /// and typedMember. They are matched by local name, so any prefix works, and other children
        /// are ignored.
        /// </summary>
        private void LoadDimensionsFromSource(System.Xml.Linq.XElement source)
        {
            foreach (System.Xml.Linq.XElement explValElem in source.Elements())
            {
                if (explValElem.Name.LocalName.Equals("explicitMember"))
                {
                    // Dimension and member are prefixed names such as dim:Region. The part before
                    // the colon is resolved to a namespace through the declarations in scope on
                    // source, and the part after it becomes ConceptName. A name with no colon has
                    // no second part, so indexing [1] throws.
                    String[] dimName = explValElem.GetAttributeValue("dimension").Split(':');
                    String[] dimVal = explValElem.Value.Split(':');

                    LogContextDimensionData itemExplicitMember = new LogContextDimensionData() { AxisType = "explicitMember" };
                    itemExplicitMember.AxisConcept.ConceptNamespace = source.GetNamespaceOfPrefix(dimName[0]).NamespaceName;
                    itemExplicitMember.AxisConcept.ConceptName = dimName[1];

                    itemExplicitMember.AxisCoordinate.ConceptNamespace = source.GetNamespaceOfPrefix(dimVal[0]).NamespaceName;
                    itemExplicitMember.AxisCoordinate.ConceptName = dimVal[1];

                    ContextAxis.Add(itemExplicitMember);
                }
                else
                    if (explValElem.Name.LocalName.Equals("typedMember"))
                    {
                        LogContextDimensionData itemTypedMember = new LogContextDimensionData();
                        String[] dimName = explValElem.GetAttributeValue("dimension").Split(':');

                        itemTypedMember.AxisType = "typedMember";
                        itemTypedMember.AxisConcept.ConceptNamespace = source.GetNamespaceOfPrefix(dimName[0]).NamespaceName;
                        itemTypedMember.AxisConcept.ConceptName = dimName[1];

                        // Each child element overwrites Label, so the value of the last child is
                        // the one kept.
                        foreach (System.Xml.Linq.XElement typedMemberValue in explValElem.Elements())
                        {
                            itemTypedMember.AxisCoordinate.Label = typedMemberValue.Value;
                        }

                        ContextAxis.Add(itemTypedMember);
                    }
            }
        }



        /// <summary>
        /// The nested initializers fill the AxisConcept and AxisCoordinate objects the constructor
        /// already created, rather than replacing them.
        /// </summary>
        private LogContextDimensionData GetExplictAxisDimension(string dimensionGroup, Diwen.Xbrl.ExplicitMember axis)
        {
            return new LogContextDimensionData()
            {
                DimensionGroup = dimensionGroup,
                AxisType = "explicitMember",
                AxisConcept = { ConceptNamespace = axis.Dimension.Namespace, ConceptName = axis.Dimension.Name },
                AxisCoordinate = { ConceptNamespace = axis.Value.Namespace, ConceptName = axis.Value.Name }
            };
        }

        private LogContextDimensionData GetTypedAxisDimension(string dimensionGroup, Diwen.Xbrl.TypedMember axis)
        {
            LogContextDimensionData result = new LogContextDimensionData()
            {
                DimensionGroup = dimensionGroup,
                AxisType = "typedMember"
            };
            result.AxisConcept.ConceptNamespace = axis.Dimension.Namespace;

            // Strips a prefix only when the name splits into exactly two parts; otherwise the name
            // is kept whole, so a:b:c stays as it is.
            string[] names = axis.Dimension.Name.Split(new char[] { ':' });
            if (names.Length == 2)
            {
                result.AxisConcept.ConceptName = names[1];
            }
            else
            {
                result.AxisConcept.ConceptName = axis.Dimension.Name;
            }

            // A typed member has no member concept, so the coordinate's names are empty and its
            // text goes into Label, which GetDimensionsDescription prefers.
            result.AxisCoordinate.ConceptNamespace = "";
            result.AxisCoordinate.ConceptName = "";
            result.AxisCoordinate.Label = axis.Value;
            return result;
        }

        /// <summary>
        /// Представление для просмотра периода и оси контекста
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string result = "";
            // With both dates the text reads as a period range, and with only FirstDate as an
            // as-of date. A missing FirstDate gives no period text even if SecondDate is set.
            if (FirstDate != null)
            {
                if (SecondDate != null)
                {
                    result = "За период "
                        + FirstDate.Value.ToString("dd.MM.yyyy")
                        + "-" + SecondDate.Value.ToString("dd.MM.yyyy");
                }
                else
                {
                    result = "На " + FirstDate.Value.ToString("dd.MM.yyyy");
                }
            }

            // Dimensions start on a new line after the period text, which may be empty.
            if (0 < ContextAxis.Count)
            {
                result = result + "\r\n" + GetDimensionsDescription();
            }
            return result;
        }

        /// <summary>
        /// Выводит как простую строку дату текущего контекста
        /// </summary>
        /// <returns></returns>
        public string GetTimeAsSimpleString()
        {
            string result = "";
            if (FirstDate != null)
            {
                result = FirstDate.Value.ToString("dd.MM.yyyy");
            }
            // SecondDate has its own check, so with only SecondDate the result begins with the
            // hyphen.
            if (SecondDate != null)
            {
                result = result + "-" + SecondDate.Value.ToString("dd.MM.yyyy");
            }
            return result;
        }

        /// <summary>
        /// Renders one line per dimension as "axis: coordinate", each ending in CRLF. The axis text
        /// falls back from Label to ConceptName to ConceptId, and the coordinate falls back from
        /// Label to ConceptName. An empty list gives an empty string.
        /// </summary>
        public string GetDimensionsDescription()
        {
            if (0 < ContextAxis.Count)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // The loop stops before the last entry, which is written below in the same format.
                // With two dimensions the loop runs once, for index 0, and index 1 is handled
                // after it.
                for (int i = 0; i < ContextAxis.Count - 1; i++)
                {
                    var dimension = ContextAxis[i];
                    sb.Append(
                        (!string.IsNullOrEmpty(dimension.AxisConcept.Label)
                            ? dimension.AxisConcept.Label
                            : (!string.IsNullOrEmpty(dimension.AxisConcept.ConceptName)
                                ? dimension.AxisConcept.ConceptName
                                : dimension.AxisConcept.ConceptId)
                        )
                        + ": ");
                    sb.Append(
                        (!string.IsNullOrEmpty(dimension.AxisCoordinate.Label)
                            ? dimension.AxisCoordinate.Label
                            : dimension.AxisCoordinate.ConceptName)
                        + "\r\n");
                }
                var lastDimension = ContextAxis[ContextAxis.Count - 1];
                sb.Append(
                    (!string.IsNullOrEmpty(lastDimension.AxisConcept.Label)
                        ? lastDimension.AxisConcept.Label
                        : (!string.IsNullOrEmpty(lastDimension.AxisConcept.ConceptName)
                            ? lastDimension.AxisConcept.ConceptName
                            : lastDimension.AxisConcept.ConceptId)
                    )
                    + ": ");
                sb.Append(
                    (!string.IsNullOrEmpty(lastDimension.AxisCoordinate.Label)
                        ? lastDimension.AxisCoordinate.Label
                        : lastDimension.AxisCoordinate.ConceptName)
                    + "\r\n");
                return sb.ToString();
            }
            else
            {
                return "";
            }
        }
    }
}
