/*
 * Builds a normalized black-body spectrum for a colour temperature in kelvin by evaluating
 * Planck's law at 81 wavelengths from 380 to 780 in steps of 5.
 */
using System;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Extensions;

namespace UnifiedLuminaireDataTools.Impl.Spectrum;

public static class SpectrumGenerator
{
    private const double BlackBodyH = 6.626176e-34;
    private const double BlackBodyC = 299792458.0;
    private const double BlackBodyK = 1.380662e-23;
    private const double BlackBodyC2 = 0.014387863142323088;
    private const double BlackBodyC1 = 3.741831626167616e-16;

    public static ISpectrumContainer CreateBlackBodySpectrum(double kelvin)
    {
        // Temperatures outside 1000 to 50000, bounds included, are rejected; exactly 3000 returns
        // the predefined container instead of computing one.
        if (kelvin is < 1000 or > 50000)
        {
            throw new ArgumentOutOfRangeException(nameof(kelvin), PrimitiveConverterExtensions.ToString(kelvin), "kelvin must be between 1000 and 50000");
        }

        if (kelvin == 3000)
        {
            return KnownSpectrumContainer.CreateBlackBody3000K();
        }

        return GenerateBlackBodySpectrum(kelvin);
    }

    private static ISpectrumContainer GenerateBlackBodySpectrum(double kelvin)
    {
        var sc = new SpectrumContainer
        {
            Type = SpectrumType.BlackBodySpectrum,
            ColorTemperature = kelvin,
            Data =
            {
                WaveLengths = KnownSpectrumData.CreateStandardWaveLength(),
                Intensities = new double[81]
            }
        };

        double be380 = BlackBodyEnergy(380, kelvin);
        double be780 = BlackBodyEnergy(780, kelvin);

        // Scaling divides by the larger of the two end values, so that end becomes 1; at low
        // temperatures this is the 780 value.
        double beMax = Math.Max(be380, be780);

        for (int i = 0; i < 81; i++)
        {
            var wavelength = 380 + (i * 5);
            sc.Data.Intensities[i] = BlackBodyEnergy(wavelength, kelvin) / beMax;
        }

        return sc;
    }

    private static double BlackBodyEnergy(double waveLength, double temperature)
    {
        // Wavelengths arrive in nanometres and are converted to metres; C1 and C2 are the first
        // and second radiation constants of Planck's formula.
        var l = waveLength * 0.000000001;
        return BlackBodyC1 / (Math.Pow(l, 5) * (Math.Exp(BlackBodyC2 / (( l * temperature))) - 1));
    }
}
