namespace UnifiedLuminaireDataTools.Impl.LampData
{
    using M3DToolBox.Abstract.System;
    using M3DToolBox.Extensions;
    using UnifiedLuminaireDataTools.Abstract.LampData;
    using UnifiedLuminaireDataTools.Impl.Common;

    /// <summary>
    /// One lamp text entry, stored in two parts: Color and Name form the base record, and the
    /// article fields form an extended record that is written and read separately.
    /// </summary>
    public class LampDataTextContainer : ItemExtendedBase, ILampDataTextContainer
    {
        #region ILampDataTextContainer Members

        /// <summary>
        /// The color temperature, for example "3000K".
        /// </summary>
        public string Color { get; set; } = string.Empty;

        /// <summary>
        /// The name of the lamp spectrum, for example "Neutral White HF 840".
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The article number of the lamp set by the manufacturer.
        /// </summary>
        public string ArticleNo { get; set; } = string.Empty;

        /// <summary>
        /// The formal name of the lamp.
        /// </summary>
        public string ArticleName { get; set; } = string.Empty;

        /// <summary>
        /// A long text description.
        /// </summary>
        public string Description { get; set; } = string.Empty;

        #endregion

        #region UldItemBase Overrides

        /// <summary>
        /// Reads in the same order as Save, Color then Name. A null string from the reader becomes
        /// empty, so these properties never hold null after a load.
        /// </summary>
        public override void Load(IBinaryReader reader)
        {
            Color = reader.ReadUldString() ?? string.Empty;
            Name = reader.ReadUldString() ?? string.Empty;
        }

        /// <summary>
        /// Fills the extended part of an existing entry. The field order matches SaveExtended.
        /// </summary>
        public override void LoadExtended(IBinaryReader reader)
        {
            ArticleNo = reader.ReadUldString() ?? string.Empty;
            ArticleName = reader.ReadUldString() ?? string.Empty;
            Description = reader.ReadUldString() ?? string.Empty;
        }

        public override void Save(IBinaryWriter writer)
        {
            writer.WriteUldString(Color);
            writer.WriteUldString(Name);
        }

        /// <summary>
        /// Article number, article name and description, in the order LoadExtended expects.
        /// </summary>
        public override void SaveExtended(IBinaryWriter writer)
        {
            writer.WriteUldString(ArticleNo);
            writer.WriteUldString(ArticleName);
            writer.WriteUldString(Description);
        }

        #endregion
    }
}
