using System.Globalization;

namespace UnifiedLuminaireDataTools.Extensions;

public static class PrimitiveConverterExtensions
{
    /// <summary>
    /// The value in the invariant culture, so it reads the same on every machine.
    /// </summary>
    public static string ToString(this double value) => value.ToString(CultureInfo.InvariantCulture);
}
