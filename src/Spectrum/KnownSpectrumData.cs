namespace UnifiedLuminaireDataTools.Impl.Spectrum;

public static class KnownSpectrumData
{
    /// <summary>
    /// The 81 standard wavelengths, 380 to 780 nm in steps of 5.
    /// </summary>
    public static int[] CreateStandardWaveLength()
    {
        var waveLengths = new int[81];
        for (var i = 0; i < waveLengths.Length; i++)
        {
            waveLengths[i] = 380 + i * 5;
        }

        return waveLengths;
    }
}
