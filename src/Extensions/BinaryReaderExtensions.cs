using System;
using M3DToolBox.Abstract.System;

namespace UnifiedLuminaireDataTools.Extensions;

public static class BinaryReaderExtensions
{
    /// <summary>
    /// True while the reader's stream has bytes left after its position.
    /// </summary>
    public static bool DoesStreamHaveMoreBytesToRead(this IBinaryReader reader) =>
        reader.BaseStream.Position < reader.BaseStream.Length;

    public static double[] ReadDoubleArray(this IBinaryReader reader, int count)
    {
        var values = new double[count];
        for (var i = 0; i < count; i++)
        {
            values[i] = reader.ReadDouble();
        }

        return values;
    }

    /// <summary>
    /// An Int32 count, then that many doubles. A count of zero or less gives an empty array.
    /// </summary>
    public static double[] ReadDoubleArrayWithCount(this IBinaryReader reader) =>
        reader.ReadDoubleArray(Math.Max(0, reader.ReadInt32()));

    /// <summary>
    /// An Int32 count, then that many Int32 values. A count of zero or less gives an empty array.
    /// </summary>
    public static int[] ReadIntArrayWithCount(this IBinaryReader reader)
    {
        var values = new int[Math.Max(0, reader.ReadInt32())];
        for (var i = 0; i < values.Length; i++)
        {
            values[i] = reader.ReadInt32();
        }

        return values;
    }
}
