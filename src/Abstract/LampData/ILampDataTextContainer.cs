/*
 * One entry of a lamp's texts: colour, name, article number and name, and description.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.LampData;

public interface ILampDataTextContainer : IItemExtended
{
    string Color { get; set; }
    string Name { get; set; }
    string ArticleNo { get; set; }
    string ArticleName { get; set; }
    string Description { get; set; }
}
