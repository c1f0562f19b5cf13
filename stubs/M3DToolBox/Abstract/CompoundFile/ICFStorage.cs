// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;
using System.IO;

namespace M3DToolBox.Abstract.CompoundFile;

public interface ICFStorage : ICFItem
{
    Guid Clsid { get; set; }

    /// <summary>The stream of that name, created if absent, at position 0.</summary>
    Stream GetOrAddStream(string name);

    ICFStorage GetOrAddStorage(string name);

    /// <summary>A memory copy of the named stream; throws FileNotFoundException if there is none.</summary>
    Stream GetStreamAsStreamCopy(string name);

    /// <summary>Deletes the entry if it exists.</summary>
    void DeleteSafely(string name);

    /// <summary>
    /// Calls the visitor for each entry, listed before the first call, so the visitor may change
    /// the storage. Its exceptions are let through.
    /// </summary>
    void VisitEntriesSafe(Action<ICFItem> visitor, bool recursive);
}
