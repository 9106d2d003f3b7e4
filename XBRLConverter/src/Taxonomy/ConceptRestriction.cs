using System;
using System.Text.RegularExpressions;

namespace XBRLConverter.Taxonomy
{
    /// <summary>
    /// Ограничение на наначения для конкрентного элемент(ConceptRestriction)
    /// </summary>
    public class ConceptRestriction
    {
        /// <summary>
        /// Представление Ограничения(restriction) в виде строки
        /// </summary>
        virtual public String Info { get; }

        /// <summary>
        /// Представление ошибки Ограничения(restriction) в виде строки
        /// </summary>
        virtual public String ErrorInfo { get; }

        /// <summary>
        /// Проверка Ограничения(restriction)
        /// </summary>
        virtual public Boolean Check(String value)
        {
            // The base check always fails, so a restriction that does not override Check rejects
            // every value.
            return false;
        }
    }

    ///<summary>
    ///Шаблон значений Для элемента(ConceptRestriction) Работает с RegEx
    ///</summary>
    public class ConceptRestrictionPattern : ConceptRestriction
    {
        /// <summary>
        /// The pattern is always anchored at both ends, which requires a full-string match.
        /// </summary>
        public String Pattern { get; set; }

        public ConceptRestrictionPattern(XBRLConverter.XML.www_w3_org_2001_XMLSchema.facet restriction)
        {
            // Leading '^' and trailing '$' are stripped before the pattern is grouped and anchored
            // again, so patterns with or without anchors end up the same. For example "^\d+$" and
            // "\d+" both become "^(?:\d+)$". Every repeated '^' or '$' at an edge is removed,
            // including an escaped trailing "\$".
            Pattern = String.Format("^(?:{0})$", restriction.value.TrimStart('^').TrimEnd('$'));
        }

        /// <summary>
        /// Представление Шаблон значений в виде строки
        /// </summary>
        override public String Info { get { return String.Format("Шаблон значений: {0}", Pattern); } }

        /// <summary>
        /// Представление ошибки Шаблон значений в виде строки
        /// </summary>
        override public String ErrorInfo { get { return String.Format("Значение не соответствует шаблону: {0}", Pattern); } }

        /// <summary>
        /// Проверка Шаблон значений
        /// </summary>
        override public Boolean Check(String value)
        {
            // Regex.IsMatch is used without options, so .NET regex syntax applies rather than XML
            // Schema regex syntax. A null value throws ArgumentNullException.
            return Regex.IsMatch(value, Pattern);
        }
    }

    ///<summary>
    ///Минимальная длина для Элемента(ConceptRestriction)
    ///</summary>
    public class ConceptRestrictionMinLength : ConceptRestriction
    {
        public Int32? MinLength { get; set; }

        public ConceptRestrictionMinLength(XBRLConverter.XML.www_w3_org_2001_XMLSchema.facet restriction)
        {
            // Int32.Parse throws on a non-integer facet value, so building the restriction fails
            // rather than skipping it.
            MinLength = Int32.Parse(restriction.value);
        }

        /// <summary>
        /// Представление Минимальной длины в виде строки
        /// </summary>
        override public String Info { get { return String.Format("Минимальная длина: {0}", MinLength); } }

        /// <summary>
        /// Представление ошибки минимальной длины в виде строки
        /// </summary>
        override public String ErrorInfo { get { return String.Format("Значение меньше допусимой длины: {0}", MinLength); } }

        /// <summary>
        /// Проверка минимальной длины
        /// </summary>
        override public Boolean Check(String value)
        {
            // Length is counted in UTF-16 chars, not code points. The comparison keeps the bound
            // inclusive: with MinLength 3, "abc" passes and "ab" fails.
            return !(value.Length < MinLength);
        }
    }

    ///<summary>
    ///Максмимальная длина для Элемента(ConceptRestriction)
    ///</summary>
    public class ConceptRestrictionMaxLength : ConceptRestriction
    {
        public Int32? MaxLength { get; set; }

        public ConceptRestrictionMaxLength(XBRLConverter.XML.www_w3_org_2001_XMLSchema.facet restriction)
        {
            MaxLength = Int32.Parse(restriction.value);
        }

        /// <summary>
        /// Представление Максимальной длины в виде строки
        /// </summary>
        override public String Info { get { return String.Format("Максимальная длина: {0}", MaxLength); } }

        /// <summary>
        /// Представление ошибки максимльной длины в виде строки
        /// </summary>
        override public String ErrorInfo { get { return String.Format("Значение больше допусимой длины: {0}", MaxLength); } }

        /// <summary>
        /// Проверка максимальной длины
        /// </summary>
        override public Boolean Check(String value)
        {
            // The bound is inclusive: with MaxLength 5, a 5-char value passes and a 6-char value
            // fails.
            return !(value.Length > MaxLength);
        }
    }

    ///<summary>
    ///Требуемая длина для Элемента(ConceptRestriction)
    ///</summary>
    public class ConceptRestrictionLength : ConceptRestriction
    {
        public Int32? Length { get; set; }

        public ConceptRestrictionLength(XBRLConverter.XML.www_w3_org_2001_XMLSchema.facet restriction)
        {
            Length = Int32.Parse(restriction.value);
        }

        /// <summary>
        /// Представление Требуемой длины в виде строки
        /// </summary>
        override public String Info { get { return String.Format("Требуемая длина: {0}", Length); } }

        /// <summary>
        /// Представление ошибки Требуемой длины в виде строки
        /// </summary>
        override public String ErrorInfo { get { return String.Format("Значение не сoответсвует требуемой длине: {0}", Length); } }

        /// <summary>
        /// Проверка Требуемой длины
        /// </summary>
        override public Boolean Check(String value)
        {
            // This passes only on an exact char count. A null value throws here and in the other
            // length checks.
            return !(value.Length != Length);
        }
    }
}
