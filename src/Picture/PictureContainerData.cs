using System;
using JetBrains.Annotations;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Picture;

/// <summary>
/// Container for pictures
/// </summary>
[PublicAPI]
public class PictureContainerData : ItemBase, IPictureContainerData
{
    /// <summary>
    /// The URL of the picture/texture
    /// </summary>
    public string Url { get; set; } = String.Empty;

    /// <summary>
    /// Size of objects where the picture was taken from
    /// </summary>
    public int Size { get; set; } = default;

    /// <summary>
    /// Digital format
    /// </summary>
    public PictureFormat Format { get; set; }

    /// <inheritdoc />
    public override void Load(IBinaryReader reader)
    {
        // A null string from the reader becomes empty, so Url is never null after loading. Format
        // is neither read nor written.
        Url = reader.ReadUldString() ?? String.Empty;
        Size = reader.ReadInt32();
    }

    /// <inheritdoc />
    public override void Save(IBinaryWriter writer)
    {
        // Write order must match Load: Url, then Size.
        writer.WriteUldString(Url);
        writer.Write(Size);
    }
}
