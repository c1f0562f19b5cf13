/*
 * Source of a lamp's data; None is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.LampData;

public enum LampDataSource
{
    None,
}
