using System;
using System.Runtime.CompilerServices;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace UnifiedLuminaireDataTools.Impl.Photometry;

/// <summary>
/// Light distribution representation.
/// </summary>
public class LightDistribution : ILightDistribution
{
    /// <inheritdoc />
    public double[] CAngles { get; set; } = Array.Empty<double>();

    /// <inheritdoc />
    public double[] GAngles { get; set; } = Array.Empty<double>();

    /// <summary>
    /// The angle (90 to 180) from which on there are no values other than 0.
    /// </summary>
    public double CutoffAbove { get; set; } = 180d;

    /// <inheritdoc />
    public double CutoffBelow { get; set; }

    /// <summary>
    /// X-Index of the 90 deg / pi/2 rad C90 direction.
    /// </summary>
    /// <remarks>
    /// C0 is a necessary parameter for the ULD definition,
    /// so this index can be pre-calculated for easier performance.
    /// </remarks>
    public int C90Index { get; set; } = -1;

    /// <summary>
    /// X-Index of the 180 deg / pi rad C180 direction.
    /// </summary>
    /// <remarks>
    /// C180 is a necessary parameter for the ULD definition,
    /// so this index can be pre-calculated for easier performance.
    /// </remarks>
    public int C180Index { get; set; } = -1;

    /// <summary>
    /// X-Index of the 270 deg / 3/2 * pi rad C270 direction.
    /// </summary>
    /// <remarks>
    /// C270 is a necessary parameter for the ULD definition,
    /// so this index can be pre-calculated for easier performance.
    /// </remarks>
    public int C270Index { get; set; } = -1;

    /// <inheritdoc />
    public double GIncrement { get; set; }

    /// <inheritdoc />
    public double CIncrement { get; set; }

    /// <inheritdoc />
    public LdtSymmetry Symmetry { get; set; }

    /// <inheritdoc />
    public double[] IntensityValues
    {
        get => _iValues;
        set
        {
            // The recalculation reads CAngles and GAngles, so set those before the intensities.
            _iValues = value;
            CalculateIntensitiesDependentParameters();
        }
    }

    /// <summary>
    /// The maximum Intensity value in the IValues field.
    /// Only used internally.
    /// Use 
    /// <see cref="IntensityValues"/> to retrieve the intensity values.
    /// </summary>
    public double IMax { get; set; }

    /// <summary>
    /// The C-angle at which the maximum Intensity occurs.
    /// </summary>
    /// <remarks>
    /// C0 is a necessary parameter for the ULD definition,
    /// so this parameter can be pre-calculated for better performance.
    /// </remarks>
    public double CIMax { get; set; }

    /// <summary>
    /// The Gamma-angle at which the maximum Intensity occurs.
    /// </summary>
    public double GIMax { get; set; }

    /// <inheritdoc />
    public double[] LuminanceValues
    {
        get => _luminanceValues;
        set
        {
            _luminanceValues = value;
            CalculateLuminanceDependentParameters();
        }
    }

    /// <summary>
    /// The maximum Luminance in the <see cref="LuminanceValues" /> field.
    /// </summary>
    public double LuminanceMax { get; set; }

    /// <summary>
    /// C-angle at which the maximum Luminance occurs.
    /// </summary>
    public double CLuminanceMax { get; set; }

    /// <summary>
    /// Gamma-angle at which the maximum Luminance occurs.
    /// </summary>
    public double GLuminanceMax { get; set; }

    /// <summary>
    /// Recalculates all parameters that depend on the IntensityValues field.
    /// Use this method after setting all intensity values instead of setting the
    /// <see cref="IntensityValues"/> property.
    /// </summary>
    public void CalculateIntensitiesDependentParameters()
    {
        // the following methods are necessary for proper calculation
        RecalculateMaxAndCutoffParams();
        RecalculateCIndexParams();
        RecalculateDeltaGParameters();
        RecalculateDeltaCParameters();
    }

    /// <summary>
    /// Recalculates all parameters that depend on the Luminance field. Use this method
    /// after setting all Luminance values instead of setting the <see cref="LuminanceValues"/>
    /// property.
    /// </summary>
    public void CalculateLuminanceDependentParameters()
    {
        // Empty luminance data resets the maxima. Otherwise LuminanceValues must hold at least
        // CAngles.Length × GAngles.Length entries.
        if (LuminanceValues.Length == 0)
        {
            LuminanceMax = 0;
            CLuminanceMax = 0;
            GLuminanceMax = 0;
        }
        else
        {
            // LuminanceMax is not reset before the scan; the current value is the starting point.
            for (long cAngleIndex = 0; cAngleIndex < CAngles.Length; cAngleIndex++)
            {
                long cTimesGsize = cAngleIndex * GAngles.Length;

                for (long gAngleIndex = 0; gAngleIndex < GAngles.Length; gAngleIndex++)
                {
                    long index = cTimesGsize + gAngleIndex;
                    // Equal values replace the stored maximum, so the last position wins on ties.
                    // NaN also replaces it.
                    if (!(LuminanceValues[index] < LuminanceMax))
                    {
                        LuminanceMax = LuminanceValues[index];
                        CLuminanceMax = CAngles[cAngleIndex];
                        GLuminanceMax = GAngles[gAngleIndex];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calculates the maximum intensity and the cutoffs.
    /// </summary>
    /// <remarks>
    /// C0 is a necessary parameter for the ULD definition,
    /// so this process is safe to assume the C0-gamma=0
    /// intensity isn't part of the cutoff values.
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void RecalculateMaxAndCutoffParams()
    {
        // IMax, CutoffBelow and CutoffAbove start from their current values, so a later call can
        // only raise IMax and CutoffBelow and lower CutoffAbove.
        int gSize = GAngles.Length;
        int cSize = CAngles.Length;
        for (int cIdx = 0; cIdx < cSize; cIdx++)
        {
            double cAngle = CAngles[cIdx];
            int cAngleIdxTimesDimG = cIdx * gSize;
            for (int gIdx = 0; gIdx < gSize; gIdx++)
            {
                // Values are C-major. With 3 gamma angles, C index 2 and gamma index 1 give
                // element 7. IntensityValues must hold at least cSize × gSize entries.
                int idx = cAngleIdxTimesDimG + gIdx;
                double intensity = IntensityValues[idx];
                double gAngle = GAngles[gIdx];
                // The strict comparison keeps the first position on ties.
                if (intensity > IMax)
                {
                    IMax = intensity;
                    CIMax = cAngle;
                    GIMax = gAngle;
                }

                // A value above 0.001 counts as lit. A lit gamma below 90 pushes CutoffBelow to
                // the next gamma angle; with gammas 0, 5, 10…, light at 40 gives at least 45. The
                // last index wraps to GAngles[0].
                if (gAngle < 90.05D && intensity > 0.001D)
                {
                    double nextGAngle = GAngles[(gIdx + 1) % gSize];
                    CutoffBelow = Math.Max(CutoffBelow, nextGAngle);
                }

                // Gamma 90 satisfies both tolerances. A lit gamma above 90 pulls CutoffAbove to
                // the previous angle, and index 0 wraps to the last one.
                if (gAngle > 89.95D && intensity > 0.001D)
                {
                    double previousGAngle = GAngles[(gIdx - 1 + gSize) % gSize];
                    CutoffAbove = Math.Min(CutoffAbove, previousGAngle);
                }
            }
        }

        // Clamps keep CutoffBelow ≤ 90 ≤ CutoffAbove. For example, light at 90 with 5° steps gives
        // 95 and 85, both clamped to 90.
        CutoffBelow = Math.Min(CutoffBelow, 90);
        CutoffAbove = Math.Max(CutoffAbove, 90);
    }

    /// <summary>
    /// Searches for C90, C180, C270.
    /// </summary>
    /// <remarks>
    /// C0 is a necessary parameter for the ULD definition,
    /// so this process is safe to assume the C0 index is 0.
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void RecalculateCIndexParams()
    {
        // The fallback assumes evenly spaced C angles starting at 0. With 24 angles this gives 6,
        // 12 and 18; with none, all three are 0.
        C90Index = CAngles.Length / 4;
        C180Index = CAngles.Length / 2;
        C270Index = 3 * CAngles.Length / 4;

        // A matching angle overrides the fallback. If several angles lie within 0.05, the last one
        // wins.
        for (int i = 0; i < CAngles.Length; i++)
        {
            // don't use == in floats - do some tolerance checking instead
            if (Math.Abs(CAngles[i] - 90D) < 0.05)
            {
                C90Index = i;
            }
            else if (Math.Abs(CAngles[i] - 180D) < 0.05)
            {
                C180Index = i;
            }
            else if (Math.Abs(CAngles[i] - 270D) < 0.05)
            {
                C270Index = i;
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void RecalculateDeltaGParameters()
    {
        // The increment is only reset to 0 for uneven spacing. An even grid keeps whatever value
        // was set before.
        if (!IsCoordsysEquidistant(GAngles))
        {
            GIncrement = 0;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void RecalculateDeltaCParameters()
    {
        if (!IsCoordsysEquidistant(CAngles))
        {
            CIncrement = 0;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsCoordsysEquidistant(double[] parameters)
    {
        // Zero or one value counts as equidistant. For 0, 2.5, 5.1 the last step differs by 0.1,
        // which exceeds 0.01, so the result is false.
        if (parameters.Length <= 1)
        {
            return true;
        }

        double delta = parameters[1] - parameters[0];
        for (int i = 2; i < parameters.Length; i++)
        {
            double current = parameters[i];
            double prev = parameters[i - 1];
            if (Math.Abs(current - prev - delta) > 0.01D)
            {
                return false;
            }
        }

        return true;
    }

    private double[] _iValues = Array.Empty<double>();

    private double[] _luminanceValues = Array.Empty<double>();
}
