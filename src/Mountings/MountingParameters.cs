/*
 * Maps each mounting type to a container that holds a default distance and a default mounting
 * height, and plugs that map into the binary format of UldDictionaryExtendedBase through its key
 * and value hooks. Keys are written as enums. Each value is split in two: the plain section
 * carries the default distance through Save/Load, and the extended section carries the mounting
 * height through SaveExtended/LoadExtended.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Mountings;

/// <summary>
/// Defines the parameters for the different mounting types
/// </summary>
[Serializable]
public class MountingParameters
    : UldDictionaryExtendedBase<UldMountingTypes, IMountingParameterContainer>, IMountingParameters
{
    public MountingParameters()
    {
    }

    /// <summary>
    /// Deserialization constructor required by the Serializable attribute; all state is restored by
    /// the base dictionary.
    /// </summary>
    protected MountingParameters(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override IMountingParameterContainer CreateEmpty() => new MountingParameterContainer();

    protected override UldMountingTypes ReadKey(IBinaryReader reader) => reader.ReadEnum<UldMountingTypes>();

    protected override void WriteKey(UldMountingTypes key, IBinaryWriter writer) => writer.WriteEnum(key);

    protected override void WriteValue(IMountingParameterContainer value, IBinaryWriter writer) => value.Save(writer);

    /// <summary>
    /// Builds the concrete container and fills only its default distance; the mounting height
    /// arrives later through ReadExtendedValue.
    /// </summary>
    protected override IMountingParameterContainer ReadValue(IBinaryReader reader)
    {
        var result = new MountingParameterContainer();
        result.Load(reader);
        return result;
    }

    /// <summary>
    /// Returns a fresh container without consuming anything from the reader.
    /// </summary>
    protected override IMountingParameterContainer CreateNewExtendedValue(IBinaryReader reader)
    {
        return CreateEmpty();
    }

    protected override void ReadExtendedValue(IMountingParameterContainer container, IBinaryReader reader)
    {
        container.LoadExtended(reader);
    }

    protected override void WriteExtendedValue(IMountingParameterContainer container, IBinaryWriter writer)
    {
        container.SaveExtended(writer);
    }

    /// <summary>
    /// Explicit IDictionary indexer that forwards to the base indexer, so callers holding the
    /// interface get the same lookup and assignment.
    /// </summary>
    IMountingParameterContainer IDictionary<UldMountingTypes, IMountingParameterContainer>.this[UldMountingTypes key]
    {
        get => this[key];
        set => this[key] = value;
    }
}
