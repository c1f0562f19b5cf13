/*
 * Checks the black-body spectrum generator, entering points into a spectrum container, the
 * container's save and load, and how a lamp gets a spectrum when loaded. Spectra end up on
 * Standard, the 81 wavelengths from 380 to 780 nm in 5 nm steps, with indexes 0 and 80 at the two
 * ends.
 */
using System;
using System.IO;
using System.Linq;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.LampData;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Spectrum;
using Xunit;

namespace UnifiedLuminaireDataTools.Tests;

public class SpectrumTests
{
    private static readonly int[] Standard = Enumerable.Range(0, 81).Select(i => 380 + 5 * i).ToArray();

    [Fact]
    public void BlackBodySpectrumIsScaledToTheLargerEnd()
    {
        // At 2000 K the 780 nm end is the larger and is scaled to 1. At 20000 K the 380 nm end is
        // the larger and becomes 1.
        var warm = SpectrumGenerator.CreateBlackBodySpectrum(2000);
        Assert.Equal(SpectrumType.BlackBodySpectrum, warm.Type);
        Assert.Equal(2000, warm.ColorTemperature);
        Assert.Equal(Standard, warm.Data.WaveLengths);
        Assert.Equal(1, warm.Data.Intensities[80], 12);
        Assert.True(warm.Data.Intensities[0] < 0.1);

        var cold = SpectrumGenerator.CreateBlackBodySpectrum(20000).Data.Intensities;
        Assert.Equal(1, cold[0], 12);
        Assert.True(cold[80] < cold[0]);
    }

    [Fact]
    public void ThreeThousandKelvinIsThePredefinedSpectrum()
    {
        // 3000 K returns the predefined container's values exactly. The formula at a slightly
        // different temperature agrees with them within 1e-5.
        var known = SpectrumGenerator.CreateBlackBodySpectrum(3000);
        Assert.Equal(KnownSpectrumContainer.CreateBlackBody3000K().Data.Intensities, known.Data.Intensities);
        Assert.Equal(3000, known.ColorTemperature);
        var formula = SpectrumGenerator.CreateBlackBodySpectrum(3000.0001).Data.Intensities;
        Assert.All(Enumerable.Range(0, 81), i => Assert.Equal(formula[i], known.Data.Intensities[i], 1e-5));
    }

    [Theory]
    [InlineData(999.9)]
    [InlineData(50000.1)]
    public void TemperatureOutsideTheRangeThrows(double kelvin)
    {
        // Temperatures just below 1000 K and just above 50000 K are rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => SpectrumGenerator.CreateBlackBodySpectrum(kelvin));
    }

    /// <summary>
    /// Points go in between BeginEnterData and FinishEnterData, in any order, and come out
    /// resampled to Standard.
    /// </summary>
    private static double[] Enter(params (double WaveLength, double Intensity)[] points)
    {
        var container = new SpectrumContainer();
        container.BeginEnterData();
        foreach (var (waveLength, intensity) in points)
        {
            container.EnterData(waveLength, intensity);
        }

        container.FinishEnterData();
        Assert.Equal(Standard, container.Data.WaveLengths);
        return container.Data.Intensities;
    }

    [Fact]
    public void EnteredPointsAreResampled()
    {
        // Index 6 is 410 nm, halfway between 400 (1) and 420 (3), giving 2. Index 0 is 380 nm,
        // continuing the 400 to 420 line down to -1. Index 16 is 460 nm, halfway between 420 (3)
        // and 500 (1), giving 2. Index 80 is 780 nm, giving 1, the value at 500.
        var values = Enter((420, 3), (400, 1), (500, 1));
        Assert.Equal(2, values[6], 12);
        Assert.Equal(-1, values[0], 12);
        Assert.Equal(2, values[16], 12);
        Assert.Equal(1, values[80], 12);

        // A single point gives that value at every wavelength.
        Assert.All(Enter((550, 0.7)), v => Assert.Equal(0.7, v));
        // Index 4 is 400 nm, where the later 5 replaces the earlier 1 at the same wavelength.
        Assert.Equal(5, Enter((400, 1), (500, 2), (400, 5))[4], 12);
    }

    [Fact]
    public void EnteringOutOfOrderThrowsAndNoPointsKeepTheData()
    {
        var container = new SpectrumContainer(SpectrumType.Undefined, 0, new[] { 0.5 }, new[] { 555 });
        // Finishing without beginning throws, and so does beginning twice.
        Assert.Throws<InvalidStateException>(() => container.FinishEnterData());
        container.BeginEnterData();
        Assert.Throws<InvalidStateException>(() => container.BeginEnterData());

        // Finishing with no points entered leaves the one-point data unchanged.
        container.FinishEnterData();
        Assert.Equal(new[] { 0.5 }, container.Data.Intensities);
        Assert.Equal(new[] { 555 }, container.Data.WaveLengths);
    }

    [Fact]
    public void SavedContainerGetsTheStandardWaveLengthsBack()
    {
        // The wavelengths given are not kept. After a load they are Standard again, while type,
        // temperature and intensities survive.
        var container = new SpectrumContainer(SpectrumType.BlackBodySpectrum, 4200, Enumerable.Repeat(0.25, 81).ToArray(), new[] { 1 });
        var stream = new MemoryStream();
        container.Save(stream);
        stream.Position = 0;
        var loaded = new SpectrumContainer();
        loaded.Load(stream);

        Assert.Equal(SpectrumType.BlackBodySpectrum, loaded.Type);
        Assert.Equal(4200, loaded.ColorTemperature);
        Assert.Equal(container.Data.Intensities, loaded.Data.Intensities);
        Assert.Equal(Standard, loaded.Data.WaveLengths);
    }

    [Theory]
    [InlineData(4000, 4000)]
    [InlineData(500, 3000)]
    [InlineData(40000, 3000)]
    public void LampWithoutSpectrumGetsOneFromItsColourTemperature(int stored, int expected)
    {
        // A lamp with no spectrum data gets a black-body spectrum named after its temperature, and
        // its text colour is overwritten with the same name. The stored temperatures 500 and 40000
        // are replaced by 3000.
        var lamp = new UldLampData { ColorTemperature = stored };
        lamp.Texts[2057].Color = "warm";
        var loaded = LoadLamp(lamp);

        Assert.Equal(expected, loaded.ColorTemperature);
        Assert.Equal($"{expected}K", loaded.SpectrumName);
        Assert.Equal($"{expected}K", loaded.Texts[2057].Color);
        Assert.Equal(SpectrumGenerator.CreateBlackBodySpectrum(expected).Data.Intensities, loaded.SpectrumData.Intensities);
    }

    [Fact]
    public void LampWithSpectrumKeepsIt()
    {
        // Spectrum data of two points is kept as given, not resampled.
        var lamp = new UldLampData { ColorTemperature = 4000, SpectrumName = "Mine" };
        lamp.SpectrumData = new SpectrumData(new[] { 500, 600 }, new[] { 0.1, 0.2 });
        var loaded = LoadLamp(lamp);

        Assert.Equal("Mine", loaded.SpectrumName);
        Assert.Equal(new[] { 500, 600 }, loaded.SpectrumData.WaveLengths);
        Assert.Equal(new[] { 0.1, 0.2 }, loaded.SpectrumData.Intensities);
    }

    /// <summary>
    /// Saves the lamp inside a product and returns the copy that loading gives.
    /// </summary>
    private static Abstract.LampData.IUldLampData LoadLamp(UldLampData lamp)
    {
        var product = new UldProduct();
        var item = new UldDataItem();
        product.DataItems.Add(item);
        var leo = new UldLightEmittingObject(false);
        item.LightEmittingObjs.Add(leo);
        leo.LampDatas.Add(lamp);
        var loaded = new UldProduct();
        loaded.LoadFile(product.SaveToArray());
        return loaded.DataItems[0].LightEmittingObjs[0].LampDatas[0];
    }
}
