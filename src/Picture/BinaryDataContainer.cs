using System.Diagnostics.CodeAnalysis;
using System.IO;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using M3DToolBox.Impl.System;
using UnifiedLuminaireDataTools.Abstract.Common;
using BinaryReader = M3DToolBox.Impl.System.BinaryReader;
using BinaryWriter = M3DToolBox.Impl.System.BinaryWriter;

namespace UnifiedLuminaireDataTools.Impl.Picture;

/// <summary>
/// Storage container for pictures
/// </summary>
[SuppressMessage("ReSharper", "MemberCanBeInternal")]
public class BinaryDataContainer : IBinaryDataContainer
{
    /// <summary>
    /// Checks whether the picture data are valid
    /// </summary>
    public bool Valid => Data is { Length: > 0 };

    /// <summary>
    /// Picture as bytes
    /// </summary>
    public byte[] Data { get; private set; } = System.Array.Empty<byte>();

    /// <summary>
    /// Data stays empty, so Valid is false until Load or the other constructor supplies bytes.
    /// </summary>
    public BinaryDataContainer()
    {
    }

    /// <summary>
    /// The array is stored as given, not copied. A null or empty array leaves Valid false.
    /// </summary>
    public BinaryDataContainer(byte[] data)
    {
        Data = data;
    }

    /// <summary>
    /// Loads the picture
    /// </summary>
    /// <param name="stream">stream from which to read the data</param>
    public void Load(Stream stream)
    {
        using IBinaryReader reader = new BinaryReader(stream);
        Load(reader);
    }

    /// <summary>
    /// Loads the picture
    /// </summary>
    /// <param name="reader">reader from which to read the data</param>
    public void Load(IBinaryReader reader)
    {
        int streamLength = (int)reader.BaseStream.Length;
        // An empty stream leaves Data unchanged, so a previously loaded picture and its Valid
        // state survive.
        if (streamLength == 0)
        {
            return;
        }

        Data = reader.ReadBytes(streamLength);
    }

    /// <summary>
    /// Saves the data to a stream
    /// </summary>
    /// <param name="stream">stream where the data will be written</param>
    public void Save(Stream stream)
    {
        // Data goes into a memory buffer first and is copied into the target while the writer is
        // still open.
        using var tStream = new MemoryStream();
        using (IBinaryWriter writer = new BinaryWriter(tStream))
        {
            Save(writer);
            tStream.CloneInto(stream);
        }
    }

    /// <summary>
    /// Saves the data using provided writer
    /// </summary>
    /// <param name="writer">A writer where the data will be written</param>
    public void Save(IBinaryWriter writer)
    {
        writer.Write(Data);
    }
}
