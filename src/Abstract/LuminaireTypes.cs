/*
 * Bit flags with no zero member, so Interior | Exterior (3) marks both and 0 marks neither.
 */
using System;

namespace UnifiedLuminaireDataTools.Abstract;

[Flags]
public enum LuminaireTypes
{
    Interior = 1,
    Exterior = 2,
}
