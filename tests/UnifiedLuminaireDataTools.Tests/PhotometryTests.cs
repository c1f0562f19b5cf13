/*
 * Checks that a photometric object derives its summary from the angle and intensity arrays: the
 * largest intensity and its angles, the cutoff angles, the indexes of the 90, 180 and 270 planes,
 * and the increments. It also checks the DirectRatios length and the luminance results after
 * CalculateLuminanceDependentParameters. Further tests cover a round trip inside a saved product
 * and a load that rejects stored counts which do not fit the data.
 */
using System;
using System.IO;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Photometry;
using Xunit;

namespace UnifiedLuminaireDataTools.Tests;

public class PhotometryTests
{
    [Fact]
    public void SummaryFollowsTheIntensities()
    {
        // Intensities run plane by plane, with seven gamma values for each of the four C planes.
        // The value 200 occurs at C180 G30 and at C270 G0, and the first in that order is the one
        // reported.
        var photometry = new UldPhotometricObject
        {
            GIncrement = 30,
            CIncrement = 90,
            CAngles = new[] { 0.0, 90, 180, 270 },
            GAngles = new[] { 0.0, 30, 60, 90, 120, 150, 180 },
            IntensityValues = new double[]
            {
                100, 50, 0, 0, 0, 5, 5,
                100, 50, 0, 0, 0, 5, 5,
                100, 200, 0, 0, 0, 5, 5,
                200, 50, 0, 0, 0, 5, 5,
            },
        };

        Assert.Equal(200, photometry.IMax);
        Assert.Equal(180, photometry.CIMax);
        Assert.Equal(30, photometry.GIMax);
        // Every plane is zero from G60 to G120, and these two angles are the expected cutoffs.
        Assert.Equal(60, photometry.CutoffBelow);
        Assert.Equal(120, photometry.CutoffAbove);
        Assert.Equal((1, 2, 3), (photometry.C90Index, photometry.C180Index, photometry.C270Index));
        Assert.Equal(30, photometry.GIncrement);
        Assert.Equal(90, photometry.CIncrement);

        // Luminance values use the same 28-entry layout and are only summarised by the explicit
        // call. The two 7s sit at C0 G0 and C270 G180, and here the later one is reported.
        photometry.LuminanceValues = new double[28];
        photometry.LuminanceValues[0] = 7;
        photometry.LuminanceValues[27] = 7;
        photometry.CalculateLuminanceDependentParameters();
        Assert.Equal(7, photometry.LuminanceMax);
        Assert.Equal(270, photometry.CLuminanceMax);
        Assert.Equal(180, photometry.GLuminanceMax);
    }

    [Fact]
    public void UnevenAnglesZeroTheIncrementsAndMissingPlanesFallBack()
    {
        // With uneven angle steps both increments become 0 even though they were set. With no
        // plane at 90 or 270, the indexes still point at the 60 and 300 planes.
        var photometry = new UldPhotometricObject
        {
            GIncrement = 30,
            CIncrement = 90,
            CAngles = new[] { 0.0, 60, 180, 300 },
            GAngles = new[] { 0.0, 30, 90 },
            IntensityValues = new double[12],
        };

        Assert.Equal((1, 2, 3), (photometry.C90Index, photometry.C180Index, photometry.C270Index));
        Assert.Equal(0, photometry.GIncrement);
        Assert.Equal(0, photometry.CIncrement);
        // All-zero intensities give the full range 0 to 180 as cutoffs.
        Assert.Equal(0, photometry.CutoffBelow);
        Assert.Equal(180, photometry.CutoffAbove);
    }

    [Fact]
    public void DirectRatiosNeedTenValues()
    {
        Assert.Throws<ArgumentException>(() => new UldPhotometricObject { DirectRatios = new double[9] });
    }

    /// <summary>
    /// The object must sit under a light-emitting object in a product, since only the product is
    /// saved.
    /// </summary>
    private static byte[] SavedProduct(UldPhotometricObject photometry)
    {
        var product = new UldProduct();
        var item = new UldDataItem();
        product.DataItems.Add(item);
        var leo = new UldLightEmittingObject(false) { PhotometricObject = photometry };
        item.LightEmittingObjs.Add(leo);
        return product.SaveToArray();
    }

    [Fact]
    public void SavedPhotometryLoadsBack()
    {
        var photometry = TestData.Photometry();
        photometry.DirectRatios = new[] { 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0 };
        photometry.HalfValueAngles = new[] { 30.0, 35 };
        // Twenty values match the 4 by 5 grid of the test photometry. Index 3 is plane C0 at the
        // fourth gamma angle, so the maximum 9 is found at C 0 and G 135.
        photometry.LuminanceValues = new double[20];
        photometry.LuminanceValues[3] = 9;
        photometry.CalculateLuminanceDependentParameters();
        photometry.Url = "http://lab";

        var loaded = new UldProduct();
        loaded.LoadFile(SavedProduct(photometry));
        var copy = loaded.DataItems[0].LightEmittingObjs[0].PhotometricObject;

        Assert.Equal(photometry.IntensityValues, copy.IntensityValues);
        Assert.Equal(photometry.DirectRatios, copy.DirectRatios);
        Assert.Equal(photometry.HalfValueAngles, copy.HalfValueAngles);
        Assert.Equal(photometry.LuminanceValues, copy.LuminanceValues);
        Assert.Equal((9.0, 0.0, 135.0), (copy.LuminanceMax, copy.CLuminanceMax, copy.GLuminanceMax));
        // IMax 110 comes from the C90 G0 value of the test photometry.
        Assert.Equal((110.0, 90.0, 90.0), (copy.IMax, copy.CutoffBelow, copy.CutoffAbove));
        Assert.Equal("http://lab", copy.Url);
    }

    [Theory]
    [InlineData(0, -1)]
    [InlineData(4, 1000)]
    public void StoredCountsMustFitTheData(int offset, int count)
    {
        // With empty strings the counts start at byte 128 of the contents.
        var photometry = TestData.Photometry();
        photometry.Name = string.Empty;

        // A count of -1 at byte 128 and a count of 1000 four bytes later must both make the load
        // fail with InvalidDataException.
        Assert.Throws<InvalidDataException>(() => new UldProduct().LoadFile(
            TestData.Edit(SavedProduct(photometry), root =>
            {
                var storage = TestData.Path(root, "DataItem0", "LightEmittingObj0", "PhotometricObj");
                using var stream = storage.OpenStream("CONTENTS");
                stream.Position = 128 + offset;
                stream.Write(BitConverter.GetBytes(count));
            })));
    }
}
