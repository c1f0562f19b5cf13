using System;
using System.IO;
using System.Linq;
using OpenMcdf;

namespace UnifiedLuminaireDataTools.Extensions;

public static class CompoundFileHelpers
{
    /// <summary>
    /// False for a missing file and for anything that does not open as a compound file; else the
    /// predicate's answer for the names of the root's entries.
    /// </summary>
    public static bool IsFileReadable(string fileName, Func<string[], bool> areItemsCorrect) =>
        File.Exists(fileName) && IsFileReadable(File.ReadAllBytes(fileName), areItemsCorrect);

    public static bool IsFileReadable(byte[] data, Func<string[], bool> areItemsCorrect)
    {
        try
        {
            using var root = RootStorage.Open(new MemoryStream(data, false));
            return areItemsCorrect(root.EnumerateEntries().Select(entry => entry.Name).ToArray());
        }
        catch (Exception)
        {
            return false;
        }
    }
}
