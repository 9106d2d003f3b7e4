using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.xbrl_org_2008_formula
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(TypeName = "abstract.occ.aspect.type", Namespace = "http://xbrl.org/2008/formula")]
    [XmlRoot("occEmpty", Namespace = "http://xbrl.org/2008/formula", IsNullable = false)]
    public partial class abstractoccaspecttype : abstractaspecttype
    {
        private abstractoccaspecttypeOcc occField;

        public abstractoccaspecttype()
        {
        }

        [XmlAttribute]
        public abstractoccaspecttypeOcc occ
        {
            get { return this.occField; }
            set { this.occField = value; }
        }
    }
}
