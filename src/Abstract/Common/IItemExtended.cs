using System.IO;
using M3DToolBox.Abstract.System;

namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// An item whose extended fields are a block of their own.
/// </summary>
public interface IItemExtended : IItem
{
    void LoadExtended(IBinaryReader reader);
    void SaveExtended(IBinaryWriter writer);
    void LoadExtended(Stream stream);
    void SaveExtended(Stream stream);
}
