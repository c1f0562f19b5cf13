/*
 * Kind of a data item; the tests show Luminaire marks one holding light emitting objects.
 */
namespace UnifiedLuminaireDataTools.Abstract.DataItem;

public enum DataItemType
{
    None,
    Luminaire,
}
