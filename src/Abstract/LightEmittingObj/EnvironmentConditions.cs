/*
 * Cleanliness class, matching one factor array each in ILeoMaintenanceFactors.
 */
namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

public enum EnvironmentConditions
{
    VeryClean,
    Clean,
    Normal,
    Dirty,
}
