/*
 * Lamp selection criteria: type, designation, maker, socket, control gear, power and voltage,
 * tagged with ParamsVersion.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

public interface ILampSelectionData : IItem
{
    int ParamsVersion { get; set; }
    string LampType { get; set; }
    /// <summary>
    /// A plain int, unlike the LampDesignationType enum in IUldLampData.
    /// </summary>
    int DesignationType { get; set; }
    string Manufacturer { get; set; }
    string Socket { get; set; }
    string ControlGear { get; set; }
    double Power { get; set; }
    double Voltage { get; set; }
}
