/*
 * Distribution type of a light emitting object; None is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

public enum LumDistType
{
    None,
}
