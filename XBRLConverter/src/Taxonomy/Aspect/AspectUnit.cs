/*
 * Models the unit aspect of a formula rule as a list of multiplyBy measures, each kept as an
 * unevaluated expression. Create builds it from the parsed unit item. Value later evaluates every
 * measure and wraps the results as measure elements inside one unit element, and Labels evaluates
 * them again to produce short names. Only multiplyBy entries reach the output; the divideBy list
 * is created but not filled here.
 */
using System.Collections.Generic;
using System.Xml;
using XBRLConverter.Utilities;
using System;
using System.Linq;

namespace XBRLConverter.Taxonomy.Aspect
{
   /// <summary>
   /// Единица измерения XBRL для любых фактов имеющих только непустое значение.
   /// Предоставляет доступ к измеритьBy и divideBy. Если факт помечен как nil,
   /// или факт является измерением, значение аспекта ед. измерения отсутствует.
   /// </summary>
   public class AspectUnit : Aspect
   {

      public override string Name
      {
         get
         {
            return "unit";
         }
      }

      public override XmlNode[] Value
      {
         get
         {
            // The unit element is created in a new XmlDocument, and each measure is created in
            // that same document so AppendChild accepts it. With no multiplyBy entries the result
            // is one empty unit element.
            XmlDocument d = new XmlDocument();
            XmlNode un = d.CreateNode(XmlNodeType.Element, "unit", "http://www.xbrl.org/2003/instance");
            foreach (var item in MultiplyByAspects)
            {
               un.AppendChild(item.GetXmlNode(d));
            }
            return new XmlNode[] { un };
         }
      }

      public List<MultiplyByAspect> MultiplyByAspects { get => _multiplyByAspects; set => _multiplyByAspects = value; }
      public List<DivideByAspect> DivideByAspects { get => _divideByAspects; set => _divideByAspects = value; }

      private List<MultiplyByAspect> _multiplyByAspects = null;
      private List<DivideByAspect> _divideByAspects = null;

      private AspectUnit(IInformationProvider taxonomy, XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectUnit aut)
         : base(taxonomy)
      {
         // Both lists start empty, so Labels finds a list to test unless a caller later assigns
         // null through a setter.
         _multiplyByAspects = new List<MultiplyByAspect>();
         _divideByAspects = new List<DivideByAspect>();
         if (aut.multiplyBy != null)
         {
            foreach (var a in aut.multiplyBy)
            {
               MultiplyByAspects.Add(new MultiplyByAspect(taxonomy, a));
            }
         }
         if (aut.divideBy != null)
         {
            throw new NotImplementedException("DivideByAspects");
         }
      }
      public override List<string> Labels
      {
         get
         {
            // Produces one label per multiplyBy entry in list order, so two measures give two
            // labels. With no measure the base class labels are used.
            if (MultiplyByAspects.Any())
            {
               var ma = MultiplyByAspects.Select(a => a.Label);
               return ma.ToList();
            }
            else
               return base.Labels;
         }
      }
      public static AspectUnit Create(IInformationProvider taxonomy, XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectUnit aut)
      {
         return new AspectUnit(taxonomy, aut);
      }
   }

   /// <summary>
   /// Keeps a measure expression together with the provider that evaluates it. The expression is
   /// evaluated on every GetXmlNode or Label call; the result is not cached.
   /// </summary>
   public class MultiplyByAspect
   {
      internal string Measure { get => measure; set => measure = value; }

      private string measure;

      private IInformationProvider _taxonomy = null;

      public MultiplyByAspect(IInformationProvider taxonomy, XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectUnitMultiplyBy multiplyByAspect)
      {
         _taxonomy = taxonomy;
         Measure = multiplyByAspect.measure;
      }

      /// <summary>
      /// Builds the measure element inside the caller's document d, so it can be appended to nodes
      /// of that document.
      /// </summary>
      public XmlNode GetXmlNode(XmlDocument d)
      {
         XmlNode meas = d.CreateNode(XmlNodeType.Element, "measure", "http://www.xbrl.org/2003/instance");
         XmlText text = d.CreateTextNode(_taxonomy.EvaluateExpression(measure));
         meas.AppendChild(text);
         return meas;
      }

      public string Label
      {
         get
         {
            var t = _taxonomy.EvaluateExpression(measure);
            // A null evaluation result gives a null label instead of being passed to GetLocalName.
            return t != null ? t.GetLocalName() : null;
         }
      }

   }

   /// <summary>
   /// Holds only the raw divideBy measure expression; the provider argument is not kept.
   /// </summary>
   public class DivideByAspect
   {
      internal string Measure { get => measure; set => measure = value; }

      private string measure;

      public DivideByAspect(IInformationProvider taxonomy, XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectUnitDivideBy divideByAspect)
      {
         Measure = divideByAspect.measure;
      }
   }

   /// <summary>
   /// Holds a qualified name either as a literal name or as an expression string, and at most one
   /// of the two properties is set.
   /// </summary>
   public class QnameModel
   {
      public XmlQualifiedName Qname { get; private set; }
      public string QnameExpression { get; private set; }

      public QnameModel(XBRLConverter.XML.xbrl_org_2008_formula.qnamemodel model)
      {
         XmlQualifiedName curQname;
         // A parsed item that is not an XmlQualifiedName is treated as an expression and stored as
         // its string form.
         if ((curQname = model.Item as XmlQualifiedName) != null)
         {
            Qname = curQname;
         }
         else
         {
            QnameExpression = model.Item.ToString();
         }
      }
      public QnameModel(XmlQualifiedName qname, string qnameExpression)
      {
         // A non-null qname wins and the expression is ignored. If both are null, neither property
         // is set.
         if (qname != null)
         {
            Qname = qname;
         }
         else
         {
            QnameExpression = qnameExpression;
         }
      }
   }

}
