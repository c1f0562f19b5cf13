namespace UnifiedLuminaireDataTools.Abstract;

/// <summary>
/// None is not a complete flag, so a product made in code gets its light emitting objects checked.
/// </summary>
public enum UldCreatorFlag
{
    None,
    ForExtremelyHighQuality,
    ForHighQuality,
    ForGeneral,
    WithWarnings,
    UsingReflectance,
}
