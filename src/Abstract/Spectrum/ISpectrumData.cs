/*
 * Each array is loaded and saved on its own, from a Stream or from the toolbox binary reader and
 * writer. Index i pairs WaveLengths[i] with Intensities[i], so both arrays need the same length:
 * WaveLengths[3] = 400 goes with Intensities[3].
 */
using System.IO;
using M3DToolBox.Abstract.System;

namespace UnifiedLuminaireDataTools.Abstract.Spectrum;

/// <summary>
/// Intensities at wavelengths in nm, as parallel arrays.
/// </summary>
public interface ISpectrumData
{
    int[] WaveLengths { get; set; }
    double[] Intensities { get; set; }
    void LoadIntensities(Stream stream);
    void LoadIntensities(IBinaryReader reader);
    void LoadWaveLengths(Stream stream);
    void LoadWaveLengths(IBinaryReader reader);
    void SaveIntensities(Stream stream);
    void SaveIntensities(IBinaryWriter writer);
    void SaveWaveLengths(Stream stream);
    void SaveWaveLengths(IBinaryWriter writer);
}
