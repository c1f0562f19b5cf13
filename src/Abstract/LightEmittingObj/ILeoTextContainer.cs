/*
 * One text entry of a light emitting object, holding its display name.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

public interface ILeoTextContainer : IItem
{
    string DisplayName { get; set; }
}
