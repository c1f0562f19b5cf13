// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System.IO;
using M3DToolBox.Abstract.CompoundFile;
using OpenMcdf;

namespace M3DToolBox.CompoundFile;

/// <summary>
/// A compound file kept by OpenMcdf 3. One opened on a stream reads its header and directory at
/// opening and works on the stream in place: changes stay in memory until Commit writes them into
/// the stream, and Dispose drops what is not committed.
/// </summary>
public sealed class CompoundFile : ICompoundFile
{
    private readonly RootStorage _root;

    /// <summary>
    /// Opens the file that the stream holds. Update is the only mode; the configuration is
    /// accepted as it is.
    /// </summary>
    public CompoundFile(Stream stream, CFSUpdateMode updateMode, CFSConfiguration configuration)
    {
        _root = OpenMcdf.RootStorage.Open(stream, StorageModeFlags.Transacted | StorageModeFlags.LeaveOpen);
    }

    /// <summary>
    /// A new, empty file in memory; version 3 is the only one there is.
    /// </summary>
    public CompoundFile(CFSVersion version, CFSConfiguration configuration)
    {
        _root = OpenMcdf.RootStorage.CreateInMemory(Version.V3);
    }

    public ICFStorage RootStorage => new CFStorage(_root);

    public void Commit()
    {
        if (_root.CanCommit)
        {
            _root.Commit();
        }
    }

    public void Save(Stream stream)
    {
        _root.Flush();
        _root.BaseStream.Position = 0;
        _root.BaseStream.CopyTo(stream);
    }

    public void Dispose() => _root.Dispose();
}
