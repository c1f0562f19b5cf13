using System.Linq;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Extensions;

namespace UnifiedLuminaireDataTools.Impl.Spectrum;

public static class KnownSpectrumContainer
{
    /// <summary>
    /// The black-body spectrum at 3000 K on the standard wavelengths, as SpectrumGenerator's
    /// formula gives it, scaled so that 780 nm is 1.
    /// </summary>
    private static readonly double[] BlackBody3000K =
    {
        0.056202, 0.062023, 0.068217, 0.074789, 0.081740, 0.089073, 0.096788, 0.104883, 0.113357,
        0.122207, 0.131427, 0.141013, 0.150957, 0.161252, 0.171890, 0.182861, 0.194155, 0.205760,
        0.217666, 0.229859, 0.242327, 0.255057, 0.268034, 0.281244, 0.294673, 0.308305, 0.322126,
        0.336120, 0.350272, 0.364567, 0.378989, 0.393523, 0.408153, 0.422864, 0.437642, 0.452470,
        0.467336, 0.482224, 0.497120, 0.512010, 0.526881, 0.541720, 0.556514, 0.571250, 0.585917,
        0.600503, 0.614996, 0.629386, 0.643663, 0.657816, 0.671836, 0.685715, 0.699442, 0.713010,
        0.726412, 0.739639, 0.752686, 0.765544, 0.778209, 0.790674, 0.802934, 0.814985, 0.826821,
        0.838438, 0.849832, 0.861001, 0.871941, 0.882648, 0.893121, 0.903358, 0.913356, 0.923114,
        0.932630, 0.941904, 0.950935, 0.959722, 0.968265, 0.976564, 0.984620, 0.992431, 1.000000
    };

    /// <summary>
    /// Intensity 1 at every standard wavelength: a filter that lets all light through.
    /// </summary>
    public static ISpectrumContainer CreateOneSpectrum() =>
        new SpectrumContainer(SpectrumType.Undefined, 0, Enumerable.Repeat(1.0, 81).ToArray());

    public static ISpectrumContainer CreateBlackBody3000K() =>
        new SpectrumContainer(SpectrumType.BlackBodySpectrum, 3000, BlackBody3000K.CreateCopy());
}
