/*
 * Four-part version of an ISldProduct: major, minor, patch and build, each a ushort.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Sld;

public interface ISldVersion : IItem
{
    ushort Major { get; set; }
    ushort Minor { get; set; }
    ushort Patch { get; set; }
    ushort Build { get; set; }
}
