// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;
using System.IO;

namespace M3DToolBox.Abstract.System;

/// <summary>Writes little-endian values straight into a stream that the caller owns and disposes.</summary>
public interface IBinaryWriter : IDisposable
{
    Stream BaseStream { get; }
    void Write(byte value);
    void Write(byte[] value);
    void Write(short value);
    void Write(ushort value);
    void Write(int value);
    void Write(uint value);
    void Write(double value);
}
