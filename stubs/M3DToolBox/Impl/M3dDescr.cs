// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;
using System.Collections.Generic;
using System.IO;
using M3DToolBox.Abstract;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Extensions;

namespace M3DToolBox.Impl;

/// <summary>
/// The 3D engine is not rebuilt: the model keeps the storage's CLSID, streams and sub-storages as
/// they were read and writes them back unchanged.
/// </summary>
public sealed class M3dDescr : IM3dDescr
{
    private readonly Guid _clsid;
    private readonly Dictionary<string, MemoryStream> _streams = new();
    private readonly Dictionary<string, M3dDescr> _storages = new();

    public M3dDescr(ICFStorage storage)
    {
        _clsid = storage.Clsid;
        storage.VisitEntriesSafe(item =>
        {
            if (item is ICFStorage subStorage)
            {
                _storages[item.Name] = new M3dDescr(subStorage);
                return;
            }

            // The item already hands out a memory copy of its bytes, so it is kept as it is.
            _streams[item.Name] = (MemoryStream) item.GetAsStreamCopy();
        }, false);
    }

    public void SerializeData(ICFStorage storage)
    {
        storage.Clsid = _clsid;
        foreach (var (name, data) in _streams)
        {
            using var stream = storage.GetOrAddStream(name);
            data.CloneInto(stream);
        }

        foreach (var (name, model) in _storages)
        {
            model.SerializeData(storage.GetOrAddStorage(name));
        }
    }

    public void Dispose()
    {
        foreach (var data in _streams.Values)
        {
            data.Dispose();
        }

        foreach (var model in _storages.Values)
        {
            model.Dispose();
        }
    }
}
