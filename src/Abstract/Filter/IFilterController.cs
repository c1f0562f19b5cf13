/*
 * Holds a product's filters and the relations that map LeoId values to filter ids.
 */
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Filter;

public interface IFilterController : IContainer
{
    IUldProduct Product { get; set; }
    List<IFilter> Filters { get; }
    List<IFilterRelationObject> FilterRelations { get; }
}
