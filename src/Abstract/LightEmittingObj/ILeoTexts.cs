/*
 * Text collection of a light emitting object, holding ILeoTextContainer entries.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

public interface ILeoTexts : ITextContainer<ILeoTextContainer>
{
}
