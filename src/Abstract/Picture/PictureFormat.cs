/*
 * Image format of a picture; Unknown (0) is the default.
 */
namespace UnifiedLuminaireDataTools.Abstract.Picture;

public enum PictureFormat
{
    Unknown,
    GIF,
    JPEG,
    BMP,
    PNG,
    TGA,
}
