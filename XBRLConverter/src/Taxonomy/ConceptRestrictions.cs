/*
 * Builds the value checks for one concept from an XML Schema restriction and runs them against a
 * string value. One constructor reads a restrictionType, whose facets come as the parallel arrays
 * Items and ItemsElementName; the other reads a restriction that holds a separate array for each
 * facet kind. Only the pattern, minLength, maxLength and length facets become checks, and any
 * other facet kind makes construction throw. Check runs every check in the list and stores the
 * error texts of the failing ones in ErrorInfo, so ErrorInfo describes only the most recent call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XBRLConverter.Taxonomy
{
    /// <summary>
    /// Набор ограничений на наначения для конкрентного элемент(ConceptRestriction)
    /// </summary>
    public class ConceptRestrictions
    {
        /// <summary>
        /// Ограничения для конкрентного элемент(ConceptRestriction)
        /// </summary>
        public List<ConceptRestriction> RestrictionList
        {
            get
            {
                // The list is created on first access, so callers and the constructors never see
                // null and can add to it directly.
                if (_restrictionList == null) _restrictionList = new List<ConceptRestriction>();
                return _restrictionList;
            }
        }
        private List<ConceptRestriction> _restrictionList = null;

        /// <summary>
        /// Представление Ограничений(restrictions) в виде строки
        /// </summary>
        public String Info
        {
            get
            {
                String prefix = "";
                foreach (ConceptRestriction restriction in RestrictionList)
                {
                    // Every step puts ", " in front of the next text. For two checks A and B this
                    // gives ", A, B".
                    prefix = String.Format("{0}, {1}", prefix, restriction.Info);
                }
                // Substring(2) drops the leading ", ", so ", A, B" becomes "A, B". With no checks
                // the result stays empty.
                return prefix == "" ? prefix : prefix.Substring(2);
            }
        }

        /// <summary>
        /// Представление ошибок, которые нарушились при проверке Ограничений(restriction) в виде строки
        /// </summary>
        public String ErrorInfo { get { return _errorInfo; } }
        private String _errorInfo = "";

        /// <summary>
        /// Проверка для всех ограничений конкретного элемента
        /// </summary>
        public Boolean Check(String value)
        {
            // Clearing the text first keeps failures from an earlier call out of this result.
            _errorInfo = "";
            var result = true;
            // No check stops the loop early. Each failing check adds its own error text, so
            // ErrorInfo lists every violation and not just the first.
            foreach (ConceptRestriction restriction in RestrictionList)
            {
                if (!restriction.Check(value))
                {
                    result = false;
                    _errorInfo = String.Format("{0}, {1}", _errorInfo, restriction.ErrorInfo);
                }
            }
            // The same leading ", " is stripped here as in Info.
            _errorInfo = _errorInfo == "" ? _errorInfo : _errorInfo.Substring(2);
            return result;
        }

        /// <summary>
        /// The checks are added in document order. Items[i] is cast to a facet, and its kind comes
        /// from ItemsElementName[i] at the same index.
        /// </summary>
        public ConceptRestrictions(XBRLConverter.XML.www_w3_org_2001_XMLSchema.restrictionType restriction)
        {
            if (restriction == null) throw new ArgumentNullException();

            for (var elementIndex = 0; elementIndex < restriction.Items.Length; elementIndex++)
            {
                switch (restriction.ItemsElementName[elementIndex])
                {
                    case XBRLConverter.XML.www_w3_org_2001_XMLSchema.ItemsChoiceType1.pattern:
                        var restrictionpattern = new ConceptRestrictionPattern((XBRLConverter.XML.www_w3_org_2001_XMLSchema.facet)restriction.Items[elementIndex]);
                        RestrictionList.Add(restrictionpattern);
                        break;
                    case XBRLConverter.XML.www_w3_org_2001_XMLSchema.ItemsChoiceType1.minLength:
                        var restrictioMinLength = new ConceptRestrictionMinLength((XBRLConverter.XML.www_w3_org_2001_XMLSchema.facet)restriction.Items[elementIndex]);
                        RestrictionList.Add(restrictioMinLength);
                        break;
                    case XBRLConverter.XML.www_w3_org_2001_XMLSchema.ItemsChoiceType1.maxLength:
                        var restrictioMaxLength = new ConceptRestrictionMaxLength((XBRLConverter.XML.www_w3_org_2001_XMLSchema.facet)restriction.Items[elementIndex]);
                        RestrictionList.Add(restrictioMaxLength);
                        break;
                    case XBRLConverter.XML.www_w3_org_2001_XMLSchema.ItemsChoiceType1.length:
                        var restrictioLength = new ConceptRestrictionLength((XBRLConverter.XML.www_w3_org_2001_XMLSchema.facet)restriction.Items[elementIndex]);
                        RestrictionList.Add(restrictioLength);
                        break;
                    default:
                        // An unsupported facet kind throws, and the kind's name is the message.
                        throw new NotImplementedException(restriction.ItemsElementName[elementIndex].ToString());
                }
            }
        }

        /// <summary>
        /// The checks are added by kind, not in document order: all patterns first, then minLength,
        /// maxLength and length.
        /// </summary>
        public ConceptRestrictions(XBRLConverter.XML.www_w3_org_2001_XMLSchema.restriction restriction)
        {
            if (restriction == null) throw new ArgumentNullException();
            if (restriction.pattern != null && restriction.pattern.Any())
            {
                foreach (var patternItem in restriction.pattern)
                {
                    var resctrictionPattern = new ConceptRestrictionPattern(patternItem);
                    RestrictionList.Add(resctrictionPattern);
                }
            }

            if (restriction.minLength != null && restriction.minLength.Any())
            {
                foreach (var patternItem in restriction.minLength)
                {
                    var resctrictionMinLength = new ConceptRestrictionMinLength(patternItem);
                    RestrictionList.Add(resctrictionMinLength);
                }
            }

            if (restriction.maxLength != null && restriction.maxLength.Any())
            {
                foreach (var patternItem in restriction.maxLength)
                {
                    var resctrictionMaxLength = new ConceptRestrictionMaxLength(patternItem);
                    RestrictionList.Add(resctrictionMaxLength);
                }
            }

            if (restriction.length != null && restriction.length.Any())
            {
                foreach (var patternItem in restriction.length)
                {
                    var resctrictionLength = new ConceptRestrictionLength(patternItem);
                    RestrictionList.Add(resctrictionLength);
                }
            }

            // Checks for the supported facets have already been added at this point. A single
            // other facet still makes the constructor throw, and the caller gets no object.
            if (restriction.minExclusive != null ||
                restriction.minInclusive != null ||
                restriction.maxExclusive != null ||
                restriction.maxInclusive != null ||
                restriction.totalDigits != null ||
                restriction.fractionDigits != null ||
                restriction.enumeration != null ||
                restriction.whiteSpace != null)
                throw new NotSupportedException("Restriction type is not supported");
        }
    }
}
