/*
 * How lamps are updated; Replace is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

public enum LampUpdate
{
    Replace,
}
