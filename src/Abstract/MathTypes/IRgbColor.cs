/*
 * An RGBA colour with each channel readable and writable as a double and as an int, which can be
 * loaded from and turned into a single int colour reference.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.MathTypes;

public interface IRgbColor : IItem
{
    double Alpha { get; set; }
    int AlphaInt { get; set; }
    double Red { get; set; }
    int RedInt { get; set; }
    double Green { get; set; }
    int GreenInt { get; set; }
    double Blue { get; set; }
    int BlueInt { get; set; }
    void Load(int colorRef);
    int ToInt32();
}
