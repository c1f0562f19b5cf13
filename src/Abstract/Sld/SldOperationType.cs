/*
 * Type of an SLD operation; Undefined is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.Sld;

public enum SldOperationType
{
    Undefined,
}
