/*
 * Holds a picture as raw bytes plus a URL, a size and a format, stored as the "PictureData" and
 * "ContainerData" streams of a compound-file storage. Size and format are derived from the bytes
 * with ImageSharp whenever PictureData is assigned and after loading finishes. They replace any
 * size read from the stored container data. ExportPicture decodes the bytes and writes them again
 * as an image file.
 */
using System.IO;
using JetBrains.Annotations;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.System;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Bmp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Formats.Tga;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Picture;

/// <summary>
/// Defines an ULD picture
/// </summary>
[PublicAPI]
public class UldPicture : ContainerBase, IUldPicture
{
    /// <summary>
    /// Stores the data
    /// </summary>
    public IBinaryDataContainer PictureData
    {
        get => _binaryData;
        set
        {
            _binaryData = value;
            CalculateDependantParameters();
        }
    }

    /// <summary>
    /// URL of the picture
    /// </summary>
    public string Url
    {
        get => _containerData.Url;
        set => _containerData.Url = value;
    }

    /// <summary>
    /// Picture size
    /// </summary>
    public int Size => _containerData.Size;

    /// <summary>
    /// Graphic format
    /// </summary>
    public PictureFormat Format => _containerData.Format;

    private readonly PictureContainerData _containerData = new();
    private IBinaryDataContainer _binaryData = new BinaryDataContainer();

    public UldPicture()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UldPicture"/> class.
    /// </summary>
    /// <param name="data">Picture data</param>
    public UldPicture(byte[] data)
        : this(new BinaryDataContainer(data))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UldPicture"/> class.
    /// </summary>
    /// <param name="binaryDataContainer">Stores the data</param>
    public UldPicture(IBinaryDataContainer binaryDataContainer)
    {
        // Assigning through the property derives Size and Format from the supplied bytes.
        PictureData = binaryDataContainer;
        CalculateDependantParameters();
    }

    /// <inheritdoc />
    protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
    {
        // Each known case assigns the stream, and any other name throws first, so Dispose below
        // always has a stream.
        Stream? stream;
        switch (item.Name)
        {
            case "PictureData":
                stream = item.GetAsStreamCopy();
                // With BinaryDataContainer the whole stream becomes the picture bytes, and an
                // empty stream leaves the current data unchanged.
                PictureData.Load(stream);
                break;
            case "ContainerData":
                stream = item.GetAsStreamCopy();
                _containerData.Load(stream);
                break;
            default:
                throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {nameof(UldPicture)}.");
        }

        stream.Dispose();
    }

    /// <summary>
    /// This object keeps nothing in a CONTENTS stream; all of its data comes through LoadItem.
    /// </summary>
    protected override void LoadContents(IBinaryReader reader)
    {
    }

    /// <inheritdoc />
    public override void Save(ICFStorage storage)
    {
        // The stream names written here are the same ones LoadItem accepts on load.
        SavePictureData(storage);
        SavePictureContainerData(storage);
    }

    private void SavePictureData(ICFStorage storage)
    {
        using Stream stream = storage.GetOrAddStream("PictureData");
        PictureData.Save(stream);
    }

    private void SavePictureContainerData(ICFStorage storage)
    {
        using Stream stream = storage.GetOrAddStream("ContainerData");
        _containerData.Save(stream);
    }

    /// <summary>
    /// Runs once every item has been loaded, so the size and format come from the final picture
    /// bytes and not from the order of the items.
    /// </summary>
    protected override void FinishLoad()
    {
        base.FinishLoad();
        CalculateDependantParameters();
    }

    private void CalculateDependantParameters()
    {
        // Missing or empty data gives a size of 0 and an unknown format, which also makes
        // ExportPicture do nothing.
        if (!PictureData.Valid)
        {
            _containerData.Size = 0;
            _containerData.Format = PictureFormat.Unknown;
            return;
        }

        using var stream = new MemoryStream(PictureData.Data);
        // Identify reads only the image header. An unrecognised image yields null info and format,
        // which gives size 0 and Unknown.
        IImageInfo? imageInfo = Image.Identify(stream, out IImageFormat? format);
        // Size holds the pixel width only; the height is not kept.
        _containerData.Size = imageInfo?.Width ?? 0;
        _containerData.Format = GetPictureFormat(format);
    }

    private static PictureFormat GetPictureFormat(IImageFormat? imageFormat)
    {
        // A null format, or any format not listed here, maps to Unknown.
        return imageFormat switch
        {
            GifFormat => PictureFormat.GIF,
            JpegFormat => PictureFormat.JPEG,
            BmpFormat => PictureFormat.BMP,
            PngFormat => PictureFormat.PNG,
            TgaFormat => PictureFormat.TGA,
            _ => PictureFormat.Unknown,
        };
    }

    public void ExportPicture(string filename)
    {
        // A size of 0 means no usable or identifiable picture, so no file is created.
        if (Size == 0)
        {
            return;
        }

        // must convert to pix - as there might be a need to convert to other format
        // e.g. html requires png or jpg (lm-83 expects png)
        using Image img = Image.Load(PictureData.Data);
        // ImageSharp picks the encoder from the file extension, so the stored bytes can be written
        // out in a different format than they were stored in.
        img.Save(filename);
    }
}
