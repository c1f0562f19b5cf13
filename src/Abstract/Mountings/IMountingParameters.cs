/*
 * Maps each UldMountingTypes value to its default parameters; IUldProduct exposes one as
 * DefaultMountingParams.
 */
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Mountings;

public interface IMountingParameters : IDictionary<UldMountingTypes, IMountingParameterContainer>, IItemExtended
{
}
