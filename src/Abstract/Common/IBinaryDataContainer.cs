namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// Raw bytes, such as a picture.
/// </summary>
public interface IBinaryDataContainer : IItem
{
    bool Valid { get; }
    byte[] Data { get; }
}
