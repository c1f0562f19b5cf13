/*
 * How a luminaire is mounted; IMountingParameters is keyed by this, and SurfaceMounted (0) is the
 * default.
 */
namespace UnifiedLuminaireDataTools.Abstract;

public enum UldMountingTypes
{
    SurfaceMounted,
    Recessed,
    Pendant,
    CableSpanned,
    FloodLight,
    PylonAnnexe,
    PylonTop,
    Standing,
    Floorrecessed,
    WallMounted,
    WallRecessed,
    TableStanding,
}
