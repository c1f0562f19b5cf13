// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System.IO;
using System.Text;
using M3DToolBox.Abstract.System;

namespace M3DToolBox.Impl.System;

/// <summary>Writer over a stream with no buffer of its own; disposing it leaves the stream open.</summary>
public sealed class BinaryWriter : IBinaryWriter
{
    private readonly global::System.IO.BinaryWriter _writer;

    public BinaryWriter(Stream stream)
    {
        _writer = new global::System.IO.BinaryWriter(stream, Encoding.Unicode, leaveOpen: true);
    }

    public Stream BaseStream => _writer.BaseStream;
    public void Write(byte value) => _writer.Write(value);
    public void Write(byte[] value) => _writer.Write(value);
    public void Write(short value) => _writer.Write(value);
    public void Write(ushort value) => _writer.Write(value);
    public void Write(int value) => _writer.Write(value);
    public void Write(uint value) => _writer.Write(value);
    public void Write(double value) => _writer.Write(value);
    public void Dispose() => _writer.Dispose();
}
