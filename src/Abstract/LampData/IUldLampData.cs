/*
 * Contract for lamp records: count, loads, flux and correction factors, size, electrical and
 * socket data, maintenance data, spectrum, pictures, price and source. LightEmittingObj points
 * back to the owning object, whose LampDatas lists the lamp, and PhotometricObject links a light
 * distribution, which in turn points to a light emitting object.
 */
using System;
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.Spectrum;

namespace UnifiedLuminaireDataTools.Abstract.LampData;

/// <summary>
/// A lamp of a light emitting object.
/// </summary>
public interface IUldLampData : IContainer
{
    bool Dimmable { get; set; }
    int ColorIndex { get; set; }
    double TotalLoad { get; set; }
    double LampLoad { get; set; }
    double CorrectionFactor { get; set; }
    double TotalFlux { get; set; }
    int NoLamps { get; set; }
    /// <summary>
    /// The texts carry their own string Color, separate from the IRgbColor Color below.
    /// </summary>
    ILampDataTexts Texts { get; }
    ILampMaintenanceFactors MaintenanceFactors { get; set; }
    double LifeTime { get; set; }
    string Manufacturer { get; set; }
    string LampType { get; set; }
    /// <summary>
    /// An enum here, while ILampSelectionData keeps DesignationType as a plain int.
    /// </summary>
    LampDesignationType DesignationType { get; set; }
    string Socket { get; set; }
    string ControlGear { get; set; }
    double Voltage { get; set; }
    double EmergencyBallastLumenFactor { get; set; }
    /// <summary>
    /// Undefined is -1, so an unset field, which is 0, reads as ManufacturerDefined rather than
    /// Undefined.
    /// </summary>
    MaintenanceLampType MaintenanceType { get; set; }
    double BeamAngle { get; set; }
    IRgbColor Color { get; set; }
    int ColorTemperature { get; set; }
    double Diameter { get; set; }
    double Length { get; set; }
    double Width { get; set; }
    double Height { get; set; }
    string EuropeanArticleNo { get; set; }
    double GrossPrice { get; set; }
    /// <summary>
    /// Goes with GrossPrice; the product has its own GrossPrice and Currency pair.
    /// </summary>
    string Currency { get; set; }
    double LampAdaptionFactor { get; set; }
    EvaluationPowerType EvaluationPower { get; set; }
    DateTime TimeStamp { get; set; }
    LampDataSource DataSource { get; set; }
    int ArticleId { get; set; }
    /// <summary>
    /// The spectrum exists both as data and as a name in SpectrumName; filters use the same pair.
    /// </summary>
    ISpectrumData SpectrumData { get; set; }
    double BallastLumenFactor { get; set; }
    string SpectrumName { get; set; }
    List<IUldPicture> Pictures { get; }
    IUldPhotometricObject PhotometricObject { get; set; }
    IUldLightEmittingObject LightEmittingObj { get; set; }
}
