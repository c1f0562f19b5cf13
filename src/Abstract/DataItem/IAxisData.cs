/*
 * One rotation axis of a data item: whether it turns, its range, step and default.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.DataItem;

public interface IAxisData : IItem
{
    bool IsRotatable { get; set; }
    double Min { get; set; }
    double Max { get; set; }
    double Step { get; set; }
    double Default { get; set; }
}
