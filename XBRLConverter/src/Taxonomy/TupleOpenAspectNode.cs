namespace XBRLConverter.Taxonomy
{
    /// <summary>
    /// РЎС‚СЂСѓРєС‚СѓСЂР° РґР»СЏ РѕС‚РєСЂС‹С‚С‹С… Р°СЃРїРµРєС‚РѕРІ
    /// </summary>
    public class TupleOpenAspectNode
    {
        /// <summary>
        /// РљРѕРЅСЃС‚СЂСѓРєС‚РѕСЂ
        /// </summary>
        public TupleOpenAspectNode(Aspect.Aspect aspect, string idNode = null, string idParentNode = null, bool forDataEntry = false)
        {
            this.Aspect = aspect;
            IdNode = idNode;
            IdParentNode = idParentNode;
            ForDataEntry = forDataEntry;
        }

        /// <summary>
        /// РђСЃРїРµРєС‚
        /// </summary>
        public Aspect.Aspect Aspect { get; set; }

        /// <summary>
        /// РР” СѓР·Р»Р°, РґРѕР»Р¶РµРЅ Р±С‹С‚СЊ СѓРЅРёРєР°Р»СЊРЅС‹Рј РІ СЂР°РјРєР°С… С‚Р°Р±Р»РёС†С‹
        /// </summary>
        public string IdNode { get; set; }

        /// <summary>
        /// РР” СЂРѕРґРёС‚РµР»СЊСЃРєРѕРіРѕ СѓР·Р»Р°, РґРѕР»Р¶РµРЅ Р±С‹С‚СЊ СѓРЅРёРєР°Р»СЊРЅС‹Рј РІ СЂР°РјРєР°С… С‚Р°Р±Р»РёС†С‹
        /// </summary>
        public string IdParentNode { get; set; }

        /// <summary>
        /// РСЃРїРѕР»СЊР·СѓРµС‚СЃСЏ РґР»СЏ СЌРєСЃРїСЂРµСЃСЃРёРѕРЅРЅС‹С… РњРµРјР±РµСЂРѕРІ, С‡С‚РѕР±С‹ Р°Р»РіРѕСЂРёС‚Рј РѕС‚Р±РѕСЂР°
        /// </summary>
        public bool ForDataEntry { get; set; }
    }
}
