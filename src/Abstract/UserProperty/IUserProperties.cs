/*
 * Named user properties, keyed by string.
 */
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.UserProperty;

public interface IUserProperties : IDictionary<string, IUserProperty>, IItem
{
}
