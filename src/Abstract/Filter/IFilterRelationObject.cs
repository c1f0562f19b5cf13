/*
 * Links one LeoId to a list of filter ids, with a back reference to its controller.
 */
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Filter;

public interface IFilterRelationObject : IContainer
{
    IFilterController Controller { get; set; }
    int Id { get; set; }
    int LeoId { get; set; }
    List<int> FilterIds { get; }
}
