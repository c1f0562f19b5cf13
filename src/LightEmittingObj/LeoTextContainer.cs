/*
 * Wraps a single display name that is read from and written to a binary stream as one string.
 * LeoTexts creates it as the value of each entry in its text dictionary.
 */
#region Using Directives

using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Common;

#endregion

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj
{
    public class LeoTextContainer : ItemBase, ILeoTextContainer
    {
        #region Construction

        public LeoTextContainer()
        { }

        #endregion

        #region Methods

        public string DisplayName { get; set; } = string.Empty;

        public override void Load(M3DToolBox.Abstract.System.IBinaryReader reader)
        {
            // Null from the reader becomes an empty string, so DisplayName is never left null
            // after loading.
            DisplayName = reader.ReadUldString() ?? string.Empty;
        }

        public override void Save(M3DToolBox.Abstract.System.IBinaryWriter writer)
        {
            writer.WriteUldString(DisplayName);
        }

        #endregion
    }
}
