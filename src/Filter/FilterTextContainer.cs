using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

// ReSharper disable once CheckNamespace
namespace UnifiedLuminaireDataTools.Impl.Filter
{
    /// <summary>
    /// Defines the filter text container class.
    /// </summary>
    public class FilterTextContainer
        : ItemBase, Abstract.Filter.IFilterTextContainer
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FilterTextContainer()
        {
        }

        /// <summary>
        /// Article number.
        /// </summary>
        public string ArticleNo { get; set; } = string.Empty;

        /// <summary>
        /// Article name.
        /// </summary>
        public string ArticleName { get; set; } = string.Empty;

        /// <summary>
        /// Description for the selected filter.
        /// </summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Loads the contens of the texts.
        /// </summary>
        /// <param name="reader">Source reader.</param>
        public override void Load(IBinaryReader reader)
        {
            // The order on disk is Description, ArticleName, ArticleNo, which differs from the
            // property order, and Save must write the same order. A null string read back becomes
            // empty, so the properties are never null after a load.
            Description = reader.ReadUldString()?? string.Empty;
            ArticleName = reader.ReadUldString()?? string.Empty;
            ArticleNo = reader.ReadUldString() ?? string.Empty;
        }

        /// <summary>
        /// Saves the contents of the texts.
        /// </summary>
        /// <param name="writer">Target writer.</param>
        public override void Save(IBinaryWriter writer)
        {
            // Same order as Load.
            writer.WriteUldString( Description);
            writer.WriteUldString( ArticleName);
            writer.WriteUldString( ArticleNo);
        }
    }
}
