/*
 * Lamp category for maintenance; Undefined is -1, so the default 0 is ManufacturerDefined.
 */
namespace UnifiedLuminaireDataTools.Abstract.LampData;

public enum MaintenanceLampType
{
    Undefined = -1,
    ManufacturerDefined,
    Incandescent,
    FluorescentTriPhosphorLowLossBallast,
    FluorescentHaloPhosphate,
    Mercury,
    MetalHalide,
    HighPressureSodium,
}
