/*
 * Text collection of a data item, holding IDataItemTextContainer entries.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.DataItem;

public interface IDataItemTexts : ITextContainerExtended<IDataItemTextContainer>
{
}
