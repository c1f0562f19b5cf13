using JetBrains.Annotations;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Mountings;

/// <summary>
/// Mounting parameters container class
/// </summary>
[PublicAPI]
public class MountingParameterContainer : ItemExtendedBase, IMountingParameterContainer
{
    /// <summary>
    /// Default distance for a given mounting type
    /// </summary>
    public double DefaultDistance { get; set; }

    /// <summary>
    /// Default mounting height for a given mounting type
    /// </summary>
    public double DefaultMountingHeight { get; set; }

    /// <inheritdoc />
    public override void Load(IBinaryReader reader)
    {
        // The base record holds only DefaultDistance. DefaultMountingHeight lives in the extended
        // part, so Load/Save and LoadExtended/SaveExtended must stay symmetric.
        DefaultDistance = reader.ReadDouble();
    }

    /// <inheritdoc />
    public override void Save(IBinaryWriter writer)
    {
        writer.Write(DefaultDistance);
    }

    /// <inheritdoc />
    public override void LoadExtended(IBinaryReader reader)
    {
        // Must read exactly what SaveExtended writes.
        DefaultMountingHeight = reader.ReadDouble();
    }

    /// <inheritdoc />
    public override void SaveExtended(IBinaryWriter writer)
    {
        writer.Write(DefaultMountingHeight);
    }
}
