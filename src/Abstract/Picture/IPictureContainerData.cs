/*
 * URL, size and format of a picture, without the picture bytes.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Picture;

public interface IPictureContainerData : IItem
{
    string Url { get; set; }
    int Size { get; set; }
    PictureFormat Format { get; set; }
}
