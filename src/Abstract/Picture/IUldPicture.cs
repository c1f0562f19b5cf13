/*
 * A picture whose bytes are held in PictureData; Size and Format are read-only, and ExportPicture
 * writes the picture to a file.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Picture;

public interface IUldPicture : IContainer
{
    IBinaryDataContainer PictureData { get; set; }
    string Url { get; set; }
    int Size { get; }
    PictureFormat Format { get; }
    void ExportPicture(string filename);
}
