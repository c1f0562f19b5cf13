/*
 * Holds one spectrum with its type and colour temperature, and builds its intensities either
 * directly or from scattered points. BeginEnterData opens an entry session, EnterData collects
 * points, and FinishEnterData resamples them onto the standard wavelength list by linear
 * interpolation. Only the type, colour temperature and intensities are serialized, and wavelengths
 * are rebuilt from the standard list on load.
 */
using System.Collections.Generic;
using System.Linq;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Spectrum;

public class SpectrumContainer : ItemBase, ISpectrumContainer
{
    public double ColorTemperature { get; set; }
    public SpectrumType Type { get; set; }
    public ISpectrumData Data { get; set; } = new SpectrumData();

    private bool _creatingSpectrum;
    /// <summary>
    /// Holds the points collected between BeginEnterData and FinishEnterData, keyed by frequency;
    /// entering the same frequency again replaces its intensity.
    /// </summary>
    private readonly Dictionary<double, double> _tempData = new();

    public SpectrumContainer()
    {
    }

    public SpectrumContainer(SpectrumType type, double colorTemperature, double[] intensities)
        : this(type, colorTemperature, intensities, KnownSpectrumData.CreateStandardWaveLength())
    {
    }

    public SpectrumContainer(SpectrumType type, double colorTemperature, double[] intensities, int[] waveLengths)
    {
        Type = type;
        ColorTemperature = colorTemperature;
        Data.Intensities = intensities;
        Data.WaveLengths = waveLengths;
    }

    public SpectrumContainer(ISpectrumContainer other)
    {
        ColorTemperature = other.ColorTemperature;
        Type = other.Type;
        Data = new SpectrumData(other.Data);
    }

    private sealed record TempData
    {
        public double Frequency { get; set; }
        public double Intensity { get; set; }
    }

    /// <summary>
    /// Starting a session while one is already open throws, and points left from before are
    /// discarded.
    /// </summary>
    public void BeginEnterData()
    {
        if (_creatingSpectrum)
        {
            throw new InvalidStateException("BeginEnterData called while data entering is already running");
        }

        _creatingSpectrum = true;
        _tempData.Clear();
    }

    public void EnterData(double frequency, double intensity)
    {
        if (_tempData.ContainsKey(frequency))
        {
            _tempData[frequency] = intensity;
        }
        else
        {
            _tempData.Add(frequency, intensity);
        }
    }

    public void FinishEnterData()
    {
        if (!_creatingSpectrum)
        {
            throw new InvalidStateException("FinishEnterData called without beeing in enter data state");
        }

        _creatingSpectrum = false;

        // With no points entered, Data keeps its previous arrays.
        if (_tempData.Count == 0)
        {
            return;
        }

        Data.Intensities = new double[81];
        Data.WaveLengths = KnownSpectrumData.CreateStandardWaveLength();

        var tempData = _tempData.Select(x => new TempData { Frequency = x.Key, Intensity = x.Value }).OrderBy(x => x.Frequency).ToList();
        if (tempData.Count == 1)
        {
            // Only one item in _tempData so we take this intensity for the whole range
            for (int i = 0; i < 81; i++)
            {
                Data.Intensities[i] = tempData[0].Intensity;
            }

            return;
        }

        var last = tempData[tempData.Count - 1];
        // When the points stop short of 780, the last intensity is repeated at 780, so wavelengths
        // between the last point and 780 stay flat.
        if (last.Frequency < 780)
        {
            // Next lines ensure that at least the last existing and 780 are existing 
            tempData.Add(last with { Frequency = 780.0 });
        }

        for (int i = 0; i < Data.WaveLengths.Length; i++)
        {
            var current = Data.WaveLengths[i];
            // The segment starts at the last point strictly below the wavelength; when none is
            // below, index 0 is used and the first segment is extended. With points (400, 1.0) and
            // (500, 3.0), a wavelength of 450 gives (450-400)/100*2+1 = 2.0, and 390 gives 0.8.
            int index = tempData.FindLastIndex(y => y.Frequency < current);
            index = index > 0 ? index : 0;
            var dMin = tempData[index].Frequency;
            var dMax = tempData[index + 1].Frequency;

            var dIntensityMin = tempData[index].Intensity;
            var dIntensityMax = tempData[index + 1].Intensity;

            double Calculate(double current)
            {
                var range = dMax - dMin;
                // Points closer than 5 apart take the lower intensity instead of dividing by a
                // tiny range.
                if (range < 5)
                {
                    return dIntensityMin;
                }

                return (current - dMin) / range * (dIntensityMax - dIntensityMin) + dIntensityMin;
            }
            Data.Intensities[i] = Calculate(current);
        }

        _tempData.Clear();
    }

    public override void Load(IBinaryReader reader)
    {
        // A leading Int32, which Save writes as 0, is read and ignored before the type and colour
        // temperature.
        reader.ReadInt32();
        Type = reader.ReadEnum<SpectrumType>();
        ColorTemperature = reader.ReadDouble();

        Data.LoadIntensities(reader);
        Data.WaveLengths = KnownSpectrumData.CreateStandardWaveLength();
    }

    public override void Save(IBinaryWriter writer)
    {
        writer.Write(0);
        writer.WriteEnum(Type);
        writer.Write(ColorTemperature);
        Data.SaveIntensities(writer);
    }
}
