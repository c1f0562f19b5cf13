/*
 * 2D shape of a light emitting part; None is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

public enum LightEmittingPartShape
{
    None,
}
