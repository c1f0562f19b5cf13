namespace UnifiedLuminaireDataTools.Abstract.Sld;

/// <summary>
/// Names of the entries of an SLD file; neither parses as a hex article id.
/// </summary>
public static class KnownSldStorageItem
{
    /// <summary>The older name of the contents stream.</summary>
    public static class Contents
    {
        public const string Text = "CONTENTS";
    }

    /// <summary>The name the contents stream is saved under.</summary>
    public static class Contents46
    {
        public const string Text = "CONTENTS46";
    }
}
