/*
 * One text entry of a data item: description, article name and number, order number and tender
 * text.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.DataItem;

public interface IDataItemTextContainer : IItemExtended
{
    string Description { get; set; }
    string ArticleName { get; set; }
    string ArticleNo { get; set; }
    string OrderNo { get; set; }
    string TenderText { get; set; }
}
