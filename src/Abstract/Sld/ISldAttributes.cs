/*
 * String-to-string attribute map of an ISldProduct.
 */
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Sld;

public interface ISldAttributes : IDictionary<string, string>, IItem
{
}
