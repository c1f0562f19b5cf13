/*
 * Holds one set of product texts and reads or writes it as two separate parts of the binary
 * layout. Load and Save cover seven fields in a fixed order. LoadExtended and SaveExtended cover
 * only TenderText, which sits in a later extension block. Every field starts as an empty string,
 * and a null read is turned back into one, so loading never leaves a field null.
 */
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl
{
    public class ProductTextContainer : ItemExtendedBase, Abstract.IProductTextContainer
    {
        public string Description { get; set; } = string.Empty;
        public string Family { get; set; } = string.Empty;
        public string Assortment { get; set; } = string.Empty;
        public string OrderNo { get; set; } = string.Empty;
        public string ArticleNo { get; set; } = string.Empty;
        public string ArticleName { get; set; } = string.Empty;
        public string ExtraRef { get; set; } = string.Empty;
        public string TenderText { get; set; } = string.Empty;

        /// <summary>
        /// The reading order must match Save field for field, because the strings carry no names.
        /// Swapping two lines would shift every later string onto the wrong property.
        /// </summary>
        public override void Load(IBinaryReader reader)
        {
            Description = reader.ReadUldString()??string.Empty;
            Family = reader.ReadUldString()??string.Empty;
            Assortment = reader.ReadUldString()??string.Empty;
            OrderNo = reader.ReadUldString()??string.Empty;
            ArticleNo = reader.ReadUldString()??string.Empty;
            ArticleName = reader.ReadUldString()??string.Empty;
            ExtraRef = reader.ReadUldString()??string.Empty;
        }

        public override void LoadExtended(IBinaryReader reader)
        {
            TenderText = reader.ReadUldString()??string.Empty;
        }

        public override void Save(IBinaryWriter writer)
        {
            writer.WriteUldString(Description);
            writer.WriteUldString(Family);
            writer.WriteUldString(Assortment);
            writer.WriteUldString(OrderNo);
            writer.WriteUldString(ArticleNo);
            writer.WriteUldString(ArticleName);
            writer.WriteUldString(ExtraRef);
        }

        public override void SaveExtended(IBinaryWriter writer)
        {
            writer.WriteUldString(TenderText);
        }
    }
}
