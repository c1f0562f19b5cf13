// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;
using System.IO;

namespace M3DToolBox.Abstract.CompoundFile;

public interface ICompoundFile : IDisposable
{
    ICFStorage RootStorage { get; }

    /// <summary>Writes the changes back into the stream that the file was opened on.</summary>
    void Commit();

    /// <summary>Writes the whole file into the stream.</summary>
    void Save(Stream stream);
}
