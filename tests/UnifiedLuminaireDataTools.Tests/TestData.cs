/*
 * Builds the inputs the other tests share: blank PNG bytes, a small photometric object, a filled
 * lamp and a product that uses most parts of the model. Edit, Path and SetVersion change bytes
 * after a save by opening them as a compound file through OpenMcdf. This lets a test produce
 * content that the library itself would not write.
 */
using System;
using System.IO;
using M3DToolBox.Impl.MathTypes;
using OpenMcdf;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.Filter;
using UnifiedLuminaireDataTools.Impl.LampData;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Mountings;
using UnifiedLuminaireDataTools.Impl.Photometry;
using UnifiedLuminaireDataTools.Impl.Picture;
using UnifiedLuminaireDataTools.Impl.Spectrum;
using UnifiedLuminaireDataTools.Impl.UserProperty;

namespace UnifiedLuminaireDataTools.Tests;

/// <summary>
/// Products filled as a caller fills them, and edits of saved bytes that the library cannot make.
/// </summary>
internal static class TestData
{
    /// <summary>
    /// Encodes a blank image, so only width, height and format matter.
    /// </summary>
    public static byte[] Png(int width = 8, int height = 4)
    {
        using var image = new Image<Rgba32>(width, height);
        using var stream = new MemoryStream();
        image.SaveAsPng(stream);
        return stream.ToArray();
    }

    /// <summary>
    /// Four C planes by five gamma angles, stored plane by plane. The scale multiplies only the G0
    /// value of each plane, so Photometry(2) differs from Photometry() in those four entries.
    /// </summary>
    public static UldPhotometricObject Photometry(double scale = 1) => new()
    {
        Name = "LDC",
        CAngles = new[] { 0.0, 90, 180, 270 },
        GAngles = new[] { 0.0, 45, 90, 135, 180 },
        IntensityValues = new[]
        {
            100 * scale, 80, 10, 0, 0,
            110 * scale, 70, 20, 0, 0,
            100 * scale, 60, 10, 0, 0,
            90 * scale, 75, 15, 0, 0,
        },
    };

    public static UldLampData Lamp(double flux)
    {
        // The spectrum data is the generated 4000 K black body, matching the colour temperature.
        // The three maintenance arrays have two entries each.
        var lamp = new UldLampData
        {
            TotalFlux = flux,
            NoLamps = 1,
            ColorTemperature = 4000,
            Manufacturer = "LampMaker",
            BeamAngle = 36,
            SpectrumName = "Neutral",
            SpectrumData = SpectrumGenerator.CreateBlackBodySpectrum(4000).Data,
            MaintenanceFactors = new LampMaintenanceFactors
            {
                LumenFactors = new[] { 1.0, 0.9 },
                SurvivalFactors = new[] { 1.0, 0.95 },
                BurningTimes = new[] { 0.0, 10000 },
            },
        };
        // Texts are filled for keys 2057 and 1031, so lookups under both keys find values.
        lamp.Texts[2057].Name = "LED 840";
        lamp.Texts[2057].ArticleNo = "L-1";
        lamp.Texts[1031].Name = "LED 840 de";
        return lamp;
    }

    public static UldProduct FullProduct()
    {
        var product = new UldProduct { ArticleId = 4711, Manufacturer = "Maker", GrossPrice = 99.5, Currency = "EUR", GlobalId = "G-1" };
        product.Texts[2057].ArticleName = "Downlight";
        product.Texts[2057].TenderText = "Tender";
        product.Texts[1031].ArticleName = "Einbauleuchte";
        product.DefaultMountingParams[UldMountingTypes.Pendant] = new MountingParameterContainer { DefaultDistance = 1.5, DefaultMountingHeight = 3 };
        var property = new UserProperty();
        property[2057] = new UserPropertyContainer { DisplayName = "IP", Value = "IP54" };
        product.UserProperties["Protection"] = property;
        product.Pictures.Add(new UldPicture(Png()) { Url = "http://pictures/1" });

        // The filter relation ties leo id 7, the id of LEO A below, to filters 1 and 2.
        var controller = new FilterController(product);
        controller.Filters.Add(new Filter { Id = 1, SpectrumName = "Red" });
        controller.Filters.Add(new Filter { Id = 2, SpectrumName = "Blue" });
        var relation = new FilterRelationObject(controller) { Id = 5, LeoId = 7 };
        relation.FilterIds.AddRange(new[] { 1, 2 });
        controller.FilterRelations.Add(relation);
        product.FilterController = controller;

        var housing = new UldDataItem { ArticleId = 10, Size = new Vector3D(0.2, 0.2, 0.1) };
        product.DataItems.Add(housing);
        housing.Texts[2057].OrderNo = "O-10";
        var leo = new UldLightEmittingObject(false) { Name = "LEO A", Size = new Vector3D(0.1, 0.1, 0), Id = 7 };
        housing.LightEmittingObjs.Add(leo);
        housing.LightEmittingObjs.Add(new UldLightEmittingObject(false) { Name = "LEO B" });
        // The true argument marks this object as the emergency one, kept in its own list.
        housing.EmergencyLightEmittingObjs.Add(new UldLightEmittingObject(true) { Name = "Emergency" });
        leo.LampDatas.Add(Lamp(1000));
        // The second lamp carries its own photometry with doubled G0 values, so it can be told
        // apart from the leo's photometry.
        var secondLamp = Lamp(500);
        secondLamp.PhotometricObject = Photometry(2);
        leo.LampDatas.Add(secondLamp);
        leo.LampSelectionDatas.Add(new LampSelectionData { LampType = "LED", Power = 12 });
        leo.MaintenanceFactors.Intervals = new[] { 1.0, 2.0 };
        leo.MaintenanceFactors.CleanFactors = new[] { 0.9, 0.8 };
        leo.PhotometricObject = Photometry();

        // A second data item with a nested child data item, to cover items inside items.
        var arm = new UldDataItem { ArticleId = 20 };
        product.DataItems.Add(arm);
        arm.DataItems.Add(new UldDataItem { ArticleId = 21 });
        return product;
    }

    /// <summary>
    /// Opens saved bytes with OpenMcdf, lets the edit change them and gives the result.
    /// </summary>
    public static byte[] Edit(byte[] data, Action<RootStorage> edit)
    {
        // Copying into a new stream leaves the caller's array untouched. LeaveOpen keeps the
        // stream usable after the root is disposed.
        var stream = new MemoryStream();
        stream.Write(data);
        using (var root = RootStorage.Open(stream, StorageModeFlags.LeaveOpen))
        {
            edit(root);
        }

        // The root is disposed before ToArray, so the edits are in the stream when it is read.
        return stream.ToArray();
    }

    public static Storage Path(Storage root, params string[] names)
    {
        foreach (var name in names)
        {
            // Each name opens a child storage of the previous one, starting from root.
            root = root.OpenStorage(name);
        }

        return root;
    }

    public static void SetVersion(Storage storage, int major, int minor)
    {
        // Overwrites the first eight bytes of the VersionInfo stream with the major and minor
        // numbers as int32 values.
        using var stream = storage.OpenStream("VersionInfo");
        stream.Write(BitConverter.GetBytes(major));
        stream.Write(BitConverter.GetBytes(minor));
    }
}
