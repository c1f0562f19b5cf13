/*
 * Shared constants: the ULD format versions as System.Version values, UldVersion_Current naming
 * the newest of them, and default timestamps for products and lamps.
 */
using System;

namespace UnifiedLuminaireDataTools.Abstract;

public static class ConstantValues
{
    public static readonly Version UldVersion_1_1 = new(1, 1);
    public static readonly Version UldVersion_1_2 = new(1, 2);
    public static readonly Version UldVersion_1_3 = new(1, 3);
    public static readonly Version UldVersion_1_4 = new(1, 4);
    public static readonly Version UldVersion_1_5 = new(1, 5);
    public static readonly Version UldVersion_1_6 = new(1, 6);
    public static readonly Version UldVersion_1_7 = new(1, 7);
    public static readonly Version UldVersion_1_8 = new(1, 8);
    /// <summary>
    /// System.Version compares part by part as numbers, so UldVersion_1_10 sorts above
    /// UldVersion_1_8 even though "1.10" sorts below "1.8" as text.
    /// </summary>
    public static readonly Version UldVersion_1_10 = new(1, 10);
    public static readonly Version UldVersion_1_13 = new(1, 13);
    public static readonly Version UldVersion_1_18 = new(1, 18);

    /// <summary>The newest version that the items are written in.</summary>
    public static readonly Version UldVersion_Current = UldVersion_1_18;

    /// <summary>
    /// Both defaults hold the same date but are separate fields, so either can change without
    /// touching the other.
    /// </summary>
    public static readonly DateTime DefaultProductTimestamp = new(2000, 1, 1);
    public static readonly DateTime DefaultLampTimestamp = new(2000, 1, 1);
}
