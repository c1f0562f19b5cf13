using M3DToolBox.Abstract.CompoundFile;

namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// An item stored as a compound-file storage.
/// </summary>
public interface IContainer
{
    void Load(ICFStorage storage);
    void Save(ICFStorage storage);
}
