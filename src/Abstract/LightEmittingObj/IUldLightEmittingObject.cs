/*
 * Contract for light emitting objects: placement, lamps, photometry with rotation and tilt limits,
 * heights at the C0, C90, C180 and C270 planes, maintenance data, texts, parasitic, standby and
 * charging power, and an Id. In the tests, Parent and IsEmergency follow from the data item list
 * the object is added to.
 */
using System.Collections.Generic;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

/// <summary>
/// A light emitting part of a data item.
/// </summary>
public interface IUldLightEmittingObject : IContainer
{
    IUldDataItem Parent { get; set; }
    /// <summary>
    /// The tests show that adding an object to a data item's EmergencyLightEmittingObjs sets this
    /// to true, whatever it held before.
    /// </summary>
    bool IsEmergency { get; set; }
    Vector3D Size { get; set; }
    Vector3D Rotation { get; set; }
    Vector3D Position { get; set; }
    double DimValue { get; set; }
    IList<IUldLampData> LampDatas { get; }
    string Name { get; set; }
    IUldPhotometricObject PhotometricObject { get; set; }
    LumDistType DistType { get; set; }
    double LvkRotation { get; set; }
    double RotDist { get; set; }
    double RotMax { get; set; }
    double RotMin { get; set; }
    double TiltDist { get; set; }
    double TiltMax { get; set; }
    double TiltMin { get; set; }
    LightEmittingPartShape Shape2D { get; set; }
    /// <summary>
    /// Read-only bit flags, so several can be set at once: Lamp together with Flux is 16 + 32 = 48.
    /// </summary>
    MissingValues MissingValues { get; }
    double HeightC0 { get; set; }
    double HeightC90 { get; set; }
    double HeightC180 { get; set; }
    double HeightC270 { get; set; }
    List<ILampSelectionData> LampSelectionDatas { get; }
    bool LampCanOverridePhotometry { get; set; }
    LampUpdate LampUpdate { get; set; }
    ILeoMaintenanceFactors MaintenanceFactors { get; set; }
    /// <summary>
    /// Undefined is -1, so an unset field, which is 0, reads as ManufacturerDefined.
    /// </summary>
    MaintenanceLuminaireType MaintenanceType { get; set; }
    ILeoTexts Texts { get; }
    double ParasiticPower { get; set; }
    double StandbyPower { get; set; }
    double ChargingPower { get; set; }
    int Id { get; set; }
    bool IsAbsolutePhotometry { get; set; }
}
