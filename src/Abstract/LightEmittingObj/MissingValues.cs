/*
 * Bit flags for data a light emitting object lacks; None (0) means nothing is missing.
 */
using System;

namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

[Flags]
public enum MissingValues
{
    None = 0,
    DataItem = 1,
    Product = 2,
    SizeLeo = 4,
    SizeGeometry = 8,
    Lamp = 16,
    Flux = 32,
}
