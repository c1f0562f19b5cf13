// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;
using System.IO;
using System.Linq;
using M3DToolBox.Abstract.CompoundFile;
using OpenMcdf;

namespace M3DToolBox.CompoundFile;

/// <summary>A storage entry of an OpenMcdf 3 compound file.</summary>
internal sealed class CFStorage : ICFStorage
{
    private readonly Storage _storage;

    public CFStorage(Storage storage)
    {
        _storage = storage;
    }

    public string Name => _storage.EntryInfo.Name;

    public Guid Clsid
    {
        get => _storage.CLSID;
        set => _storage.CLSID = value;
    }

    public Stream GetAsStreamCopy() => throw new InvalidOperationException($"'{Name}' is a storage.");

    public ICFStorage GetAsStorage() => this;

    public Stream GetOrAddStream(string name) =>
        _storage.TryOpenStream(name, out var stream) ? stream : _storage.CreateStream(name);

    public ICFStorage GetOrAddStorage(string name) =>
        new CFStorage(_storage.TryOpenStorage(name, out var storage) ? storage : _storage.CreateStorage(name));

    public Stream GetStreamAsStreamCopy(string name) => new CFStream(_storage, name).GetAsStreamCopy();

    public void DeleteSafely(string name)
    {
        if (_storage.ContainsEntry(name))
        {
            _storage.Delete(name);
        }
    }

    public void VisitEntriesSafe(Action<ICFItem> visitor, bool recursive)
    {
        foreach (var entry in _storage.EnumerateEntries().ToList())
        {
            if (entry.Type != EntryType.Storage)
            {
                visitor(new CFStream(_storage, entry.Name));
                continue;
            }

            var storage = new CFStorage(_storage.OpenStorage(entry.Name));
            visitor(storage);
            if (recursive)
            {
                storage.VisitEntriesSafe(visitor, true);
            }
        }
    }
}
