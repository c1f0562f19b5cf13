/*
 * Luminaire category for maintenance; Undefined is -1, so the default 0 is ManufacturerDefined.
 */
namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

public enum MaintenanceLuminaireType
{
    Undefined = -1,
    ManufacturerDefined,
    BareBatten,
    OpenTopHousing,
    ClosedTopHousing,
    EnclosedIP2X,
    DustProofIP5X,
    IndirectUplight,
}
