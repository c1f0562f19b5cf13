/*
 * Lamp designation scheme; None is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.LampData;

public enum LampDesignationType
{
    None,
}
