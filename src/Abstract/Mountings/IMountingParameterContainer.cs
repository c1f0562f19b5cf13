/*
 * Default distance and mounting height for one mounting type.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Mountings;

public interface IMountingParameterContainer : IItemExtended
{
    double DefaultDistance { get; set; }
    double DefaultMountingHeight { get; set; }
}
