/*
 * Rotation settings of a data item as per-axis entries, plus a read-only summary flag.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.DataItem;

public interface IDataItemRotateParams : IItem
{
    IAxisData[] AxisParams { get; set; }
    bool IsRotatable { get; }
}
