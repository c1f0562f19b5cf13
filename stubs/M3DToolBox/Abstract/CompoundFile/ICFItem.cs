// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System.IO;

namespace M3DToolBox.Abstract.CompoundFile;

/// <summary>An entry of a storage: a stream or a storage.</summary>
public interface ICFItem
{
    string Name { get; }

    /// <summary>A memory copy of the stream's bytes, at position 0.</summary>
    Stream GetAsStreamCopy();

    ICFStorage GetAsStorage();
}
