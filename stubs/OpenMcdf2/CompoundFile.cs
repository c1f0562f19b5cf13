// Stand-in for the OpenMcdf 2 name that src/ uses; OpenMcdf 2 is not served, OpenMcdf 3.3.0 does the work.
using System.IO;

namespace OpenMcdf;

public static class CompoundFile
{
    /// <summary>
    /// Rewrites the stream as a compact version 3 compound file with the same entries, contents
    /// and CLSIDs. Free sectors are not carried over.
    /// </summary>
    public static void ShrinkCompoundFile(Stream stream)
    {
        using var compact = new MemoryStream();
        stream.Position = 0;
        using (var source = RootStorage.Open(stream, StorageModeFlags.LeaveOpen))
        using (var target = RootStorage.Create(compact, Version.V3, StorageModeFlags.LeaveOpen))
        {
            CopyEntries(source, target);
        }

        stream.SetLength(0);
        compact.Position = 0;
        compact.CopyTo(stream);
    }

    /// <summary>Storage.CopyTo leaves the CLSIDs behind, so the tree is copied here.</summary>
    private static void CopyEntries(Storage source, Storage target)
    {
        target.CLSID = source.CLSID;
        foreach (var entry in source.EnumerateEntries())
        {
            if (entry.Type == EntryType.Storage)
            {
                CopyEntries(source.OpenStorage(entry.Name), target.CreateStorage(entry.Name));
                continue;
            }

            using var from = source.OpenStream(entry.Name);
            using var to = target.CreateStream(entry.Name);
            from.CopyTo(to);
        }
    }
}
