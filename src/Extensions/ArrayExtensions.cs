namespace UnifiedLuminaireDataTools.Extensions;

public static class ArrayExtensions
{
    /// <summary>
    /// A shallow copy, so changes to the copy do not reach the source.
    /// </summary>
    public static T[] CreateCopy<T>(this T[] values) => (T[]) values.Clone();
}
