/*
 * Evaluation power setting of a lamp; None is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.LampData;

public enum EvaluationPowerType
{
    None,
}
