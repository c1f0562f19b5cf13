namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// Texts by language key, with an extended block.
/// </summary>
public interface ITextContainerExtended<TContainer> : ITextContainer<TContainer>, IItemExtended
{
}
