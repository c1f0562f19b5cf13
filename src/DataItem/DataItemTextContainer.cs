using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

// ReSharper disable once CheckNamespace
namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    /// <summary>
    /// Defines the data item text container class.
    /// </summary>
    public class DataItemTextContainer
        : ItemExtendedBase, Abstract.DataItem.IDataItemTextContainer
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataItemTextContainer()
        {
        }

        /// <summary>
        /// Description for the selected data item.
        /// </summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Artikle name for the selected data item.
        /// </summary>
        public string ArticleName { get; set; } = string.Empty;

        /// <summary>
        /// Artikle number for the selected data item.
        /// </summary>
        public string ArticleNo { get; set; } = string.Empty;

        /// <summary>
        /// Order number (extended field).
        /// </summary>
        public string OrderNo { get; set; } = string.Empty;

        /// <summary>
        /// TenderText (extended field).
        /// </summary>
        public string TenderText { get; set; } = string.Empty;

        /// <summary>
        /// Loads the contens of the texts.
        /// </summary>
        /// <param name="reader">Source reader.</param>
        public override void Load(IBinaryReader reader)
        {
            // Only the base fields are stored here, in the order Description, ArticleName,
            // ArticleNo, and Save must match that order. A null string read back becomes empty.
            Description = reader.ReadUldString() ?? string.Empty;
            ArticleName = reader.ReadUldString() ?? string.Empty;
            ArticleNo = reader.ReadUldString() ?? string.Empty;
        }

        /// <summary>
        /// Saves the contents of the texts.
        /// </summary>
        /// <param name="writer">Target writer.</param>
        public override void Save(IBinaryWriter writer)
        {
            writer.WriteUldString( Description);
            writer.WriteUldString(ArticleName);
            writer.WriteUldString(ArticleNo);
        }

        /// <summary>
        /// Loads the extended fields.
        /// </summary>
        /// <param name="reader">Source reader.</param>
        public override void LoadExtended(IBinaryReader reader)
        {
            // OrderNo and TenderText come from a separate extended part. When no extended data is
            // read, they keep their empty defaults.
            OrderNo = reader.ReadUldString()?? string.Empty;
            TenderText = reader.ReadUldString()?? string.Empty;
        }

        /// <summary>
        /// Saves the extended fields.
        /// </summary>
        /// <param name="writer">Target writer.</param>
        public override void SaveExtended(IBinaryWriter writer)
        {
            // Same order as LoadExtended.
            writer.WriteUldString(OrderNo);
            writer.WriteUldString(TenderText);
        }
    }
}
