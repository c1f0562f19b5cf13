// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
namespace M3DToolBox.Impl.System;

public static class Crc32
{
    /// <summary>The IEEE CRC-32 of the bytes, as System.IO.Hashing computes it.</summary>
    public static uint CreateCrc32(byte[] data) => global::System.IO.Hashing.Crc32.HashToUInt32(data);
}
