/*
 * Display name and value of a user property entry.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.UserProperty;

public interface IUserPropertyContainer : IItem
{
    string DisplayName { get; set; }
    string Value { get; set; }
}
