using System.Collections.Generic;

namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// Texts by language key.
/// </summary>
public interface ITextContainer<TContainer> : IDictionary<int, TContainer>, IItem
{
    bool TryGetContainerOrFallback(int key, out TContainer container);
}
