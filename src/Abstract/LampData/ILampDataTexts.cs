/*
 * Text collection of a lamp, holding ILampDataTextContainer entries.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.LampData;

public interface ILampDataTexts : ITextContainerExtended<ILampDataTextContainer>
{
}
