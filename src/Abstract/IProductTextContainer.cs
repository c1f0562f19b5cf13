/*
 * One entry of a product's texts: description, family, assortment, order and article numbers,
 * article name, extra reference and tender text.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract;

public interface IProductTextContainer : IItemExtended
{
    string Description { get; set; }
    string Family { get; set; }
    string Assortment { get; set; }
    string OrderNo { get; set; }
    string ArticleNo { get; set; }
    string ArticleName { get; set; }
    string ExtraRef { get; set; }
    string TenderText { get; set; }
}
