using M3DToolBox.Abstract.System;

namespace UnifiedLuminaireDataTools.Extensions;

/// <summary>
/// The array layouts that BinaryReaderExtensions reads.
/// </summary>
public static class BinaryWriterExtensions
{
    public static void WriteArray(this IBinaryWriter writer, double[] values) => writer.WriteArray(values, values.Length);

    /// <summary>
    /// Writes the first count values.
    /// </summary>
    public static void WriteArray(this IBinaryWriter writer, double[] values, int count)
    {
        for (var i = 0; i < count; i++)
        {
            writer.Write(values[i]);
        }
    }

    /// <summary>
    /// A count, then the values; a missing array is written as an empty one.
    /// </summary>
    public static void WriteArrayWithCount(this IBinaryWriter writer, double[] values)
    {
        values ??= System.Array.Empty<double>();
        writer.Write(values.Length);
        writer.WriteArray(values);
    }

    public static void WriteArrayWithCount(this IBinaryWriter writer, int[] values)
    {
        writer.Write(values.Length);
        foreach (var value in values)
        {
            writer.Write(value);
        }
    }
}
