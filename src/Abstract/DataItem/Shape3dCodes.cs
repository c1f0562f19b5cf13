/*
 * Shape code of a data item; None is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.DataItem;

public enum Shape3dCodes
{
    None,
}
