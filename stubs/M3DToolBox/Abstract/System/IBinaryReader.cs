// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;
using System.IO;

namespace M3DToolBox.Abstract.System;

/// <summary>Reads little-endian values from a stream that the caller owns and disposes.</summary>
public interface IBinaryReader : IDisposable
{
    Stream BaseStream { get; }
    byte ReadByte();
    byte[] ReadBytes(int count);
    short ReadInt16();
    ushort ReadUInt16();
    int ReadInt32();
    uint ReadUInt32();
    double ReadDouble();
}
