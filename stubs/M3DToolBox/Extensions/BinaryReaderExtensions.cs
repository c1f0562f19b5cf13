// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;
using M3DToolBox.Abstract.System;
using M3DToolBox.Impl.MathTypes;

namespace M3DToolBox.Extensions;

/// <summary>The encodings are the ones BinaryWriterExtensions writes.</summary>
public static class BinaryReaderExtensions
{
    /// <summary>An Int32 count of UTF-16 code units, then the units; a count of -1 is null.</summary>
    public static string? ReadUldString(this IBinaryReader reader)
    {
        var length = reader.ReadInt32();
        if (length < 0)
        {
            return null;
        }

        var chars = new char[length];
        for (var i = 0; i < length; i++)
        {
            chars[i] = (char) reader.ReadUInt16();
        }

        return new string(chars);
    }

    /// <summary>The enum's value as an Int32.</summary>
    public static T ReadEnum<T>(this IBinaryReader reader) where T : struct, Enum =>
        (T) Enum.ToObject(typeof(T), reader.ReadInt32());

    /// <summary>The Int64 of DateTime.ToBinary, which keeps the kind.</summary>
    public static DateTime ReadTimeStamp(this IBinaryReader reader)
    {
        var low = reader.ReadUInt32();
        var high = reader.ReadInt32();
        return DateTime.FromBinary(((long) high << 32) | low);
    }

    /// <summary>The 16 bytes of Guid.ToByteArray.</summary>
    public static Guid ReadGuid(this IBinaryReader reader) => new Guid(reader.ReadBytes(16));

    /// <summary>X, Y and Z as doubles.</summary>
    public static Vector3D ReadVector3D(this IBinaryReader reader) =>
        new Vector3D(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
}
