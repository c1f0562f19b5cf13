/*
 * Checks how a light-emitting object reports missing values. These depend first on where it sits
 * under a data item and a product, and then on the product's creator flag, its sizes and its
 * lamps' fluxes. It also checks the maintenance factors: each environment condition is judged
 * valid on its own, and Load and Save use the layout that Stream builds.
 */
using System;
using System.IO;
using System.Linq;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.LampData;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using Xunit;

namespace UnifiedLuminaireDataTools.Tests;

public class LightEmittingObjectTests
{
    [Fact]
    public void MissingParentsAreReportedFirst()
    {
        var leo = new UldLightEmittingObject(false);
        // Without a parent, the data item is reported. Once the object is added to a data item
        // that has no product, the product is reported instead, so parents are checked before any
        // value.
        Assert.Equal(MissingValues.DataItem, leo.MissingValues);
        new UldDataItem().LightEmittingObjs.Add(leo);
        Assert.Equal(MissingValues.Product, leo.MissingValues);
    }

    [Theory]
    [InlineData(UldCreatorFlag.ForExtremelyHighQuality, 0, 0, 0, MissingValues.None)]
    [InlineData(UldCreatorFlag.ForHighQuality, 0, 0, 0, MissingValues.None)]
    [InlineData(UldCreatorFlag.ForGeneral, 0, 0, 0, MissingValues.None)]
    [InlineData(UldCreatorFlag.WithWarnings, 0, 0, 0, MissingValues.None)]
    [InlineData(UldCreatorFlag.UsingReflectance, 0, 0, 0, MissingValues.None)]
    [InlineData(UldCreatorFlag.None, 0, 0, -1, MissingValues.SizeLeo | MissingValues.SizeGeometry | MissingValues.Lamp)]
    [InlineData(UldCreatorFlag.None, 1, 1, 0, MissingValues.Flux)]
    [InlineData(UldCreatorFlag.None, 1, 0, 100, MissingValues.SizeGeometry)]
    [InlineData(UldCreatorFlag.None, 1, 1, 100, MissingValues.None)]
    public void MissingValuesFollowTheCreatorFlagAndTheData(UldCreatorFlag flag, double leoSize, double itemSize, double flux, MissingValues expected)
    {
        // Every flag other than None gives None, even with zero sizes and no lamps. With None, a
        // zero leo size reports SizeLeo and a zero item size reports SizeGeometry, while the zero
        // z of each vector is not reported.
        var product = new UldProduct { CreatorFlag = flag };
        var item = new UldDataItem { Size = new Vector3D(itemSize, itemSize, 0) };
        product.DataItems.Add(item);
        var leo = new UldLightEmittingObject(false) { Size = new Vector3D(leoSize, leoSize, 0) };
        item.LightEmittingObjs.Add(leo);
        // A negative flux means no lamps, giving Lamp. Otherwise the given lamp is added beside a
        // 10 lm one, so the flux 0 case shows that one zero lamp reports Flux even though the
        // other lamp has flux.
        if (flux >= 0)
        {
            leo.LampDatas.Add(new UldLampData { TotalFlux = flux });
            leo.LampDatas.Add(new UldLampData { TotalFlux = 10 });
        }

        Assert.Equal(expected, leo.MissingValues);
    }

    [Fact]
    public void MaintenanceFactorsAreValidPerCondition()
    {
        var factors = new LeoMaintenanceFactors();
        Assert.False(factors.IsIntervalsValid());
        Assert.False(factors.IsFactoryValid(EnvironmentConditions.Clean));

        factors.Intervals = new[] { 1.0 };
        factors.CleanFactors = new[] { 0.9 };
        Assert.True(factors.IsIntervalsValid());
        Assert.True(factors.IsFactoryValid(EnvironmentConditions.Clean));
        // Dirty stays invalid because only the clean factors were set.
        Assert.False(factors.IsFactoryValid(EnvironmentConditions.Dirty));
    }

    /// <summary>
    /// Builds the bytes that Load reads: the intervals 1.0 and 2.0 as an int32 count and their
    /// doubles, then an int32 count of condition arrays, then each array in the same
    /// count-and-doubles form. Stream(new[] { 0.9 }) gives 4+16+4+4+8 = 36 bytes.
    /// </summary>
    private static byte[] Stream(params double[][] arrays)
    {
        var stream = new MemoryStream();
        void WriteArray(double[] values)
        {
            stream.Write(BitConverter.GetBytes(values.Length));
            foreach (var value in values)
            {
                stream.Write(BitConverter.GetBytes(value));
            }
        }

        WriteArray(new[] { 1.0, 2.0 });
        stream.Write(BitConverter.GetBytes(arrays.Length));
        foreach (var array in arrays)
        {
            WriteArray(array);
        }

        return stream.ToArray();
    }

    [Fact]
    public void SavedFactorsHoldEveryCondition()
    {
        var factors = new LeoMaintenanceFactors();
        factors.Load(new MemoryStream(Stream(new[] { 0.9 }, new[] { 0.8, 0.7 })));
        Assert.True(factors.IsFactoryValid(EnvironmentConditions.Clean));
        Assert.False(factors.IsFactoryValid(EnvironmentConditions.Normal));
        Assert.Empty(factors.DirtyFactors);

        var output = new MemoryStream();
        factors.Save(output);
        // Save writes four condition arrays, adding empty ones for conditions the loaded stream
        // did not hold.
        Assert.Equal(Stream(new[] { 0.9 }, new[] { 0.8, 0.7 }, [], []), output.ToArray());

        // A stream with no condition arrays leaves every condition invalid, so a load replaces the
        // factors rather than keeping the earlier ones.
        factors.Load(new MemoryStream(Stream()));
        Assert.DoesNotContain(Enum.GetValues<EnvironmentConditions>(), c => factors.IsFactoryValid(c));
        factors.Save(output);
        factors.Load(new MemoryStream(output.ToArray()));
        Assert.Equal(new[] { 1.0, 2.0 }, factors.Intervals);
        Assert.Empty(factors.DirtyFactors);
    }
}
