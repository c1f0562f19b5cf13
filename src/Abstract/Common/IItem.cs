using System.IO;
using M3DToolBox.Abstract.System;

namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// An item stored as a run of binary fields.
/// </summary>
public interface IItem
{
    void Load(IBinaryReader reader);
    void Save(IBinaryWriter writer);
    void Load(Stream stream);
    void Save(Stream stream);
}
