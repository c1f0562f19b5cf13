/*
 * Kind of spectrum; Undefined (0) is the default.
 */
namespace UnifiedLuminaireDataTools.Abstract.Spectrum;

public enum SpectrumType
{
    Undefined,
    BlackBodySpectrum,
}
