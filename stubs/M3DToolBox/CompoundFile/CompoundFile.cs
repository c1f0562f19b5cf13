// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System.IO;
using M3DToolBox.Abstract.CompoundFile;
using OpenMcdf;

namespace M3DToolBox.CompoundFile;

/// <summary>
/// A compound file kept in memory by OpenMcdf 3. One opened on a stream works on a copy of the
/// stream's bytes: each read of RootStorage opens the bytes the stream holds at that moment (its
/// owner may refill or shrink it between calls), and Commit writes the storage last handed out
/// back into the stream.
/// </summary>
public sealed class CompoundFile : ICompoundFile
{
    private readonly Stream? _stream;
    private RootStorage _root;

    /// <summary>
    /// Opens the file that the stream holds. Update is the only mode; the configuration is
    /// accepted as it is.
    /// </summary>
    public CompoundFile(Stream stream, CFSUpdateMode updateMode, CFSConfiguration configuration)
    {
        _stream = stream;
        _root = Open();
    }

    /// <summary>
    /// A new, empty file in memory; version 3 is the only one there is.
    /// </summary>
    public CompoundFile(CFSVersion version, CFSConfiguration configuration)
    {
        _root = OpenMcdf.RootStorage.CreateInMemory(Version.V3);
    }

    public ICFStorage RootStorage
    {
        get
        {
            if (_stream != null)
            {
                _root.Dispose();
                _root = Open();
            }

            return new CFStorage(_root);
        }
    }

    public void Commit()
    {
        if (_stream == null)
        {
            return;
        }

        _stream.SetLength(0);
        Save(_stream);
    }

    public void Save(Stream stream)
    {
        _root.Flush();
        _root.BaseStream.Position = 0;
        _root.BaseStream.CopyTo(stream);
    }

    public void Dispose() => _root.Dispose();

    private RootStorage Open()
    {
        var copy = new MemoryStream();
        _stream!.Position = 0;
        _stream.CopyTo(copy);
        return OpenMcdf.RootStorage.Open(copy);
    }
}
