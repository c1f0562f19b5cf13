/*
 * Text collection of a filter, holding IFilterTextContainer entries.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Filter;

public interface IFilterTexts : ITextContainer<IFilterTextContainer>
{
}
