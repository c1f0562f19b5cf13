/*
 * Rotation order of a data item's joint; ZXY is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.DataItem;

public enum JointRotationOrder
{
    ZXY,
}
