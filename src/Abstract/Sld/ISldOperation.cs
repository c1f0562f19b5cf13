/*
 * One operation record of an ISldProduct: the article it concerns, its type and its status.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Sld;

public interface ISldOperation : IItem
{
    ISldProduct Parent { get; set; }
    int ArticleId { get; set; }
    SldOperationType OperationType { get; set; }
    SldOperationStatus OperationStatus { get; set; }
}
