/*
 * Text collection of a product, holding IProductTextContainer entries.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract;

public interface IProductTexts : ITextContainerExtended<IProductTextContainer>
{
}
