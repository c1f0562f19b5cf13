/*
 * Plane a luminaire refers to; None (0) is the default.
 */
namespace UnifiedLuminaireDataTools.Abstract;

public enum UldReferencePlanes
{
    None,
    Ceiling,
    Pylon,
    Floor,
    Wall,
    WorkingPlane,
}
