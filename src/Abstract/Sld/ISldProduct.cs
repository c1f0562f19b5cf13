/*
 * Holds several IUldProduct roots with a class id, attributes and an operation list, and loads and
 * saves them through the same path and byte-array members that IUldProduct has.
 */
using System;
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.Sld;

/// <summary>
/// A collection of products in one file.
/// </summary>
public interface ISldProduct : IContainer, IDisposable
{
    Guid Clsid { get; set; }
    List<IUldProduct> Products { get; }
    /// <summary>
    /// Four ushort parts, unlike the two-part UldVersion of a single product.
    /// </summary>
    ISldVersion Version { get; set; }
    ISldAttributes Attributes { get; set; }
    List<ISldOperation> Operations { get; }
    string FileName { get; set; }
    void LoadFile(string fileName);
    void LoadFile(byte[] data);
    byte[] SaveToArray();
    void SaveFile(string fileName);
    bool IsFileReadable(string fileName);
    bool IsFileReadable(byte[] data);
}
