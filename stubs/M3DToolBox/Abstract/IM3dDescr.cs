// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;
using M3DToolBox.Abstract.CompoundFile;

namespace M3DToolBox.Abstract;

/// <summary>The 3D model of a data item.</summary>
public interface IM3dDescr : IDisposable
{
    /// <summary>Writes the model into the storage.</summary>
    void SerializeData(ICFStorage storage);
}
