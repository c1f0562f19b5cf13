// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System.IO;

namespace M3DToolBox.Extensions;

public static class CompoundFileExtensions
{
    /// <summary>
    /// Makes the target hold exactly the source's bytes, also when it held more before.
    /// </summary>
    public static void CloneInto(this MemoryStream source, Stream target)
    {
        target.Position = 0;
        target.Write(source.GetBuffer(), 0, (int) source.Length);
        target.SetLength(source.Length);
    }
}
