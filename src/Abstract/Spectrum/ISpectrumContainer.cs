/*
 * Holds a spectrum's colour temperature, type and data, with begin, enter and finish methods for
 * adding pairs one at a time.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Spectrum;

public interface ISpectrumContainer : IItem
{
    double ColorTemperature { get; set; }
    SpectrumType Type { get; set; }
    ISpectrumData Data { get; set; }
    void BeginEnterData();
    void EnterData(double frequency, double intensity);
    void FinishEnterData();
}
