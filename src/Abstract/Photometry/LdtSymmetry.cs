/*
 * Symmetry of a distribution; None is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.Photometry;

public enum LdtSymmetry
{
    None,
}
