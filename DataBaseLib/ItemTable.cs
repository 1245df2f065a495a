/*
 * Describes one item: a caption key, a price, object and sprite names, an index and an ItemType.
 * DeserializeVirt fills every field from a MiniJSON dictionary. Read and Write move all fields but
 * CaptionLocalized through a flat string dictionary, which XmlHelper turns into XML and back.
 */
using System.Collections.Generic;
using MiniJSON;

namespace DataBaseLib
{
    public class ItemTable : DataBaseTable, IXmlReaderWriter
    {
        public int    CaptionLocalized;
        public int    Price;
        public string GameObjectName;
        public int    Index;
        public string Sprite;
        public ItemType Type;

        /// <summary>
        /// Key names shared by DeserializeVirt, Read and Write, so JSON and XML use the same keys;
        /// only CaptionLocalized uses an inline literal.
        /// </summary>
        private string PriceParam          = "Price";
        private string GameObjectNameParam = "GameObjectName";
        private string IndexParam          = "Index";
        private string SpriteParam         = "Sprite";
        private string TypeParam           = "Type";

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref CaptionLocalized, "CaptionLocalized", MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref Price,            PriceParam,         MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref GameObjectName,   GameObjectNameParam,MiniJsonHelper.ConvertString);
            MiniJsonHelper.Deserialize(dict, ref Index,            IndexParam,         MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref Sprite,           SpriteParam,        MiniJsonHelper.ConvertString);
            MiniJsonHelper.Deserialize(dict, ref Type,             TypeParam,          MiniJsonHelper.ConvertEnum<ItemType>(i => (ItemType) i));
        }

        public string GetCaption()
        {
            // CaptionLocalized is an id handed to DataBase.GetLocalizedText, not the text itself.
            return DataBase.GetLocalizedText(CaptionLocalized);
        }

        public void Read(Dictionary<string, string> dict)
        {
            // Every key must be present and the numbers must parse, or Read throws midway with the
            // earlier fields already set.
            ReadBase(dict);
            Price = int.Parse(dict[PriceParam]);
            GameObjectName = dict[GameObjectNameParam];
            Index = int.Parse(dict[IndexParam]);
            Sprite = dict[SpriteParam];
            Type = (ItemType) int.Parse(dict[TypeParam]);
        }

        public void Write(Dictionary<string, string> dict)
        {
            WriteBase(dict);
            dict.Add(PriceParam, Price.ToString());
            dict.Add(GameObjectNameParam, GameObjectName);
            dict.Add(IndexParam, Index.ToString());
            dict.Add(SpriteParam, Sprite);
            dict.Add(TypeParam, ((int)Type).ToString());
        }
    }
}
