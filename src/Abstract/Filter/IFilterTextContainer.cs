/*
 * Article number, article name and description of a filter, as one text entry.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Filter;

public interface IFilterTextContainer : IItem
{
    string ArticleNo { get; set; }
    string ArticleName { get; set; }
    string Description { get; set; }
}
