/*
 * Lumen, survival and burning-time arrays of a lamp's maintenance data.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.LampData;

public interface ILampMaintenanceFactors : IItem
{
    double[] LumenFactors { get; set; }
    double[] SurvivalFactors { get; set; }
    double[] BurningTimes { get; set; }
}
