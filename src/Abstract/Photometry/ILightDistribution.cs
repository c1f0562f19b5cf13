/*
 * Contract for a photometric grid: C and gamma angle arrays with their increments, the indices of
 * the C90, C180 and C270 planes, symmetry, cut-offs above and below, intensity and luminance
 * arrays, and the maximum of each with the C and gamma angles where it occurs.
 */
namespace UnifiedLuminaireDataTools.Abstract.Photometry;

/// <summary>
/// Intensities over C planes and gamma angles, C-major, and the values derived from them.
/// </summary>
public interface ILightDistribution
{
    double[] CAngles { get; set; }
    double[] GAngles { get; set; }
    double CutoffAbove { get; set; }
    double CutoffBelow { get; set; }
    int C90Index { get; set; }
    int C180Index { get; set; }
    int C270Index { get; set; }
    double GIncrement { get; set; }
    double CIncrement { get; set; }
    LdtSymmetry Symmetry { get; set; }
    /// <summary>
    /// In C-major order, with 4 C angles by 10 gamma angles, the value for C index 2 and gamma
    /// index 3 sits at 2 * 10 + 3 = 23.
    /// </summary>
    double[] IntensityValues { get; set; }
    double IMax { get; set; }
    double CIMax { get; set; }
    double GIMax { get; set; }
    double[] LuminanceValues { get; set; }
    double LuminanceMax { get; set; }
    double CLuminanceMax { get; set; }
    double GLuminanceMax { get; set; }
    void CalculateIntensitiesDependentParameters();
    void CalculateLuminanceDependentParameters();
}
