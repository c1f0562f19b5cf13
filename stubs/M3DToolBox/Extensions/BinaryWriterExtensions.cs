// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;
using M3DToolBox.Abstract.System;
using M3DToolBox.Impl.MathTypes;

namespace M3DToolBox.Extensions;

/// <summary>The encodings are the ones BinaryReaderExtensions reads.</summary>
public static class BinaryWriterExtensions
{
    public static void WriteUldString(this IBinaryWriter writer, string? value)
    {
        if (value == null)
        {
            writer.Write(-1);
            return;
        }

        writer.Write(value.Length);
        foreach (var c in value)
        {
            writer.Write((ushort) c);
        }
    }

    public static void WriteEnum<T>(this IBinaryWriter writer, T value) where T : struct, Enum =>
        writer.Write(Convert.ToInt32(value));

    public static void WriteTimeStamp(this IBinaryWriter writer, DateTime value)
    {
        var binary = value.ToBinary();
        writer.Write((uint) binary);
        writer.Write((int) (binary >> 32));
    }

    public static void WriteGuid(this IBinaryWriter writer, Guid value) => writer.Write(value.ToByteArray());

    public static void Write(this IBinaryWriter writer, Vector3D value)
    {
        writer.Write(value.X);
        writer.Write(value.Y);
        writer.Write(value.Z);
    }
}
