/*
 * Contract for a whole luminaire: product-wide data such as article id, country, price, mounting
 * and reference plane, its texts, pictures, user properties and default mounting parameters, the
 * tree of data items and the filter controller. It can be loaded from a path or bytes and saved to
 * a path or bytes; in the tests, SaveToArray output read back by LoadFile gives an equal product.
 */
using System;
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.UserProperty;

namespace UnifiedLuminaireDataTools.Abstract;

/// <summary>
/// A luminaire product, the root of a ULD file.
/// </summary>
public interface IUldProduct : IContainer, IDisposable
{
    int ArticleId { get; set; }
    int Country { get; set; }
    double GrossPrice { get; set; }
    UldReferencePlanes ReferencePlane { get; set; }
    UldMountingTypes MountingType { get; set; }
    DateTime TimeStamp { get; set; }
    LuminaireTypes Types { get; set; }
    string Manufacturer { get; set; }
    int Language { get; set; }
    UldCreatorFlag CreatorFlag { get; set; }
    IProductTexts Texts { get; }
    /// <summary>
    /// Holds one parameter set per mounting type; see IMountingParameters.
    /// </summary>
    IMountingParameters DefaultMountingParams { get; }
    /// <summary>
    /// The tests show this becomes true once any data item has children or has its own flag set,
    /// and that after loading every data item carries it too.
    /// </summary>
    bool UseAdvancedJointMode { get; set; }
    bool SavePictures { get; set; }
    string Currency { get; set; }
    bool RotLdcBy90Degrees { get; set; }
    bool HandledRotLdcBy90Degrees { get; set; }
    uint Checksum { get; set; }
    IUserProperties UserProperties { get; }
    string GlobalId { get; set; }
    List<IUldPicture> Pictures { get; }
    IList<IUldDataItem> DataItems { get; }
    IFilterController FilterController { get; set; }
    string FileName { get; set; }
    uint CalculateChecksum();
    UldReferencePlanes GetReferencePlaneFromMountingType();
    void LoadFile(string fileName);
    /// <summary>
    /// The tests show that storages this code does not model, such as a Model3D/Mesh under a data
    /// item, pass through a load and a save unchanged.
    /// </summary>
    void LoadFile(byte[] data);
    byte[] SaveToArray();
    void SaveFile(string fileName);
    bool IsFileReadable(string fileName);
    bool IsFileReadable(byte[] data);
}
