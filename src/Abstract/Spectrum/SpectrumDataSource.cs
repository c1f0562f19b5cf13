/*
 * Source of spectrum data; None is the only member.
 */
namespace UnifiedLuminaireDataTools.Abstract.Spectrum;

public enum SpectrumDataSource
{
    None,
}
