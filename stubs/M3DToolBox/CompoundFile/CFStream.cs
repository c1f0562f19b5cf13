// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;
using System.IO;
using M3DToolBox.Abstract.CompoundFile;
using OpenMcdf;

namespace M3DToolBox.CompoundFile;

/// <summary>A stream entry of an OpenMcdf 3 storage.</summary>
internal sealed class CFStream : ICFItem
{
    private readonly Storage _parent;

    public CFStream(Storage parent, string name)
    {
        _parent = parent;
        Name = name;
    }

    public string Name { get; }

    public Stream GetAsStreamCopy()
    {
        var copy = new MemoryStream();
        using (var stream = _parent.OpenStream(Name))
        {
            stream.CopyTo(copy);
        }

        copy.Position = 0;
        return copy;
    }

    public ICFStorage GetAsStorage() => throw new InvalidOperationException($"'{Name}' is a stream.");
}
