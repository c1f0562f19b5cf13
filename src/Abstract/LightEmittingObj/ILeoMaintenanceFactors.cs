/*
 * Maintenance data of a light emitting object: an interval array, one factor array for each
 * EnvironmentConditions value, and a validity check for the intervals and for each condition's
 * factors.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

public interface ILeoMaintenanceFactors : IItem
{
    double[] Intervals { get; set; }
    double[] VeryCleanFactors { get; set; }
    double[] CleanFactors { get; set; }
    double[] NormalFactors { get; set; }
    double[] DirtyFactors { get; set; }
    bool IsIntervalsValid();
    bool IsFactoryValid(EnvironmentConditions condition);
}
