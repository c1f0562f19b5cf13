/*
 * Checks that a picture finds its format and width from its bytes alone, and gives Unknown and
 * size 0 when the bytes are no image. It also checks that pictures keep their data, format and url
 * when they hang under a product, a lamp or a filter that is saved and loaded. Finally, export
 * must write the format named by the file extension.
 */
using System;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Bmp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Formats.Tga;
using SixLabors.ImageSharp.PixelFormats;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.Filter;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Picture;
using Xunit;

namespace UnifiedLuminaireDataTools.Tests;

public class PictureTests
{
    /// <summary>
    /// Encodes a blank 12 by 5 image, so the expected Size of 12 is the width, not the height.
    /// </summary>
    private static byte[] Image(IImageEncoder encoder)
    {
        using var image = new Image<Rgba32>(12, 5);
        using var stream = new MemoryStream();
        image.Save(stream, encoder);
        return stream.ToArray();
    }

    public static TheoryData<string, PictureFormat> Formats => new()
    {
        { "png", PictureFormat.PNG },
        { "jpeg", PictureFormat.JPEG },
        { "gif", PictureFormat.GIF },
        { "bmp", PictureFormat.BMP },
        { "tga", PictureFormat.TGA },
    };

    /// <summary>
    /// Any name outside the four listed gives the TGA encoder, which is how "tga" is reached.
    /// </summary>
    private static IImageEncoder Encoder(string name) => name switch
    {
        "png" => new PngEncoder(),
        "jpeg" => new JpegEncoder(),
        "gif" => new GifEncoder(),
        "bmp" => new BmpEncoder(),
        _ => new TgaEncoder(),
    };

    [Theory]
    [MemberData(nameof(Formats))]
    public void PictureIsIdentified(string encoder, PictureFormat format)
    {
        var picture = new UldPicture(Image(Encoder(encoder)));
        Assert.Equal(format, picture.Format);
        Assert.Equal(12, picture.Size);
    }

    [Fact]
    public void NoImageGivesUnknown()
    {
        // Eight bytes that are no image and an empty array must both give Unknown without
        // throwing.
        foreach (var data in new[] { new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, Array.Empty<byte>() })
        {
            var picture = new UldPicture(data);
            Assert.Equal(PictureFormat.Unknown, picture.Format);
            Assert.Equal(0, picture.Size);
        }
    }

    [Fact]
    public void PicturesOfProductLampAndFilterLoadBack()
    {
        // A 7 by 3 picture, so each loaded copy should report Size 7.
        var png = TestData.Png(7, 3);
        var product = new UldProduct();
        product.Pictures.Add(new UldPicture(png) { Url = "product" });
        var item = new UldDataItem();
        product.DataItems.Add(item);
        var leo = new UldLightEmittingObject(false);
        item.LightEmittingObjs.Add(leo);
        var lamp = TestData.Lamp(100);
        lamp.Pictures.Add(new UldPicture(png) { Url = "lamp" });
        leo.LampDatas.Add(lamp);
        var filter = new Filter();
        filter.Pictures.Add(new UldPicture(png) { Url = "filter" });
        // The filter controller is built for the same product, and its filter is added through the
        // collection initializer.
        product.FilterController = new FilterController(product) { Filters = { filter } };

        var loaded = new UldProduct();
        loaded.LoadFile(product.SaveToArray());
        var pictures = new[]
        {
            loaded.Pictures[0],
            loaded.DataItems[0].LightEmittingObjs[0].LampDatas[0].Pictures[0],
            loaded.FilterController.Filters[0].Pictures[0],
        };

        Assert.Equal(new[] { "product", "lamp", "filter" }, Array.ConvertAll(pictures, p => p.Url));
        Assert.All(pictures, p =>
        {
            Assert.Equal(png, p.PictureData.Data);
            Assert.Equal(PictureFormat.PNG, p.Format);
            Assert.Equal(7, p.Size);
        });
    }

    [Fact]
    public void ExportWritesTheFormatOfTheExtension()
    {
        var directory = Directory.CreateTempSubdirectory().FullName;
        var jpg = Path.Combine(directory, "picture.jpg");
        // PNG bytes exported to a .jpg path come out as JPEG, as ImageSharp's format detection
        // confirms.
        new UldPicture(TestData.Png()).ExportPicture(jpg);
        Assert.IsType<JpegFormat>(SixLabors.ImageSharp.Image.DetectFormat(File.ReadAllBytes(jpg)));

        var none = Path.Combine(directory, "none.png");
        // Bytes that are no image produce no file at all.
        new UldPicture(new byte[] { 1, 2, 3 }).ExportPicture(none);
        Assert.False(File.Exists(none));
    }
}
