// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using System;

namespace M3DToolBox.Impl.MathTypes;

public static class MathFunctions
{
    private const double Tolerance = 1e-10;

    public static bool ApproxZero(double value) => Math.Abs(value) < Tolerance;

    /// <summary>A missing value counts as zero.</summary>
    public static bool ApproxZero(double? value) => value is not { } v || ApproxZero(v);
}
