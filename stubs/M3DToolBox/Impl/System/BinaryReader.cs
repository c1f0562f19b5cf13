// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System.IO;
using System.Text;
using M3DToolBox.Abstract.System;

namespace M3DToolBox.Impl.System;

/// <summary>Reader over a stream; disposing it leaves the stream open.</summary>
public sealed class BinaryReader : IBinaryReader
{
    private readonly global::System.IO.BinaryReader _reader;

    public BinaryReader(Stream stream)
    {
        _reader = new global::System.IO.BinaryReader(stream, Encoding.Unicode, leaveOpen: true);
    }

    public Stream BaseStream => _reader.BaseStream;
    public byte ReadByte() => _reader.ReadByte();
    public byte[] ReadBytes(int count) => _reader.ReadBytes(count);
    public short ReadInt16() => _reader.ReadInt16();
    public ushort ReadUInt16() => _reader.ReadUInt16();
    public int ReadInt32() => _reader.ReadInt32();
    public uint ReadUInt32() => _reader.ReadUInt32();
    public double ReadDouble() => _reader.ReadDouble();
    public void Dispose() => _reader.Dispose();
}
