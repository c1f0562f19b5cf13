/*
 * A user property, held as a text collection of display-name and value entries.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.UserProperty;

public interface IUserProperty : ITextContainer<IUserPropertyContainer>
{
}
