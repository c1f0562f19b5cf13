/*
 * Adds measurement details, efficiencies, half-value angles and direct ratios to a light
 * distribution, with a back link to its light emitting object.
 */
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

namespace UnifiedLuminaireDataTools.Abstract.Photometry;

public interface IUldPhotometricObject : ILightDistribution, IContainer
{
    string Url { get; set; }
    string MeasureProtocol { get; set; }
    double MeasureTilt { get; set; }
    double CorrectionFactor { get; set; }
    string Name { get; set; }
    string Manufacturer { get; set; }
    double EtaBelow { get; set; }
    double EtaAbove { get; set; }
    double Eta { get; set; }
    double[] HalfValueAngles { get; set; }
    double[] DirectRatios { get; set; }
    /// <summary>
    /// Points the opposite way to IUldLightEmittingObject.PhotometricObject and
    /// IUldLampData.PhotometricObject.
    /// </summary>
    IUldLightEmittingObject UldLightEmittingObject { get; set; }
}
