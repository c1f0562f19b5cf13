/*
 * Reads and writes an SLD compound file. Its root storage holds a contents stream with the class
 * id, version, attributes and operations, plus one sub-storage per UldProduct named by its article
 * id in hex. Loading copies the input bytes into a private memory stream and opens a compound file
 * on it in update mode, and the base container then calls PrepareLoad and LoadItem for each entry.
 * Saving commits into that open file, or builds a new one when nothing was loaded, and returns a
 * shrunk copy of the bytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.System;
using M3DToolBox.CompoundFile;
using M3DToolBox.Extensions;
using M3DToolBox.Impl.System;
using OpenMcdf;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;
using CompoundFile = OpenMcdf.CompoundFile;
using BinaryWriter = M3DToolBox.Impl.System.BinaryWriter;

namespace UnifiedLuminaireDataTools.Impl.Sld;

public sealed class SldProduct : ContainerBase, ISldProduct
{
    public Guid Clsid { get; set; }
    public List<IUldProduct> Products { get; } = new();
    public ISldVersion Version { get; set; } = new SldVersion();
    public ISldAttributes Attributes { get; set; } = new SldAttributes();
    public List<ISldOperation> Operations { get; } = new();

    public string FileName { get; set; } = string.Empty;

    private static readonly Guid DefaultClsid = Guid.Parse("3e10cfea-3bf2-441f-b948-4e87290e58fc");

    private ICompoundFile _compoundFile;
    /// <summary>
    /// Holds the raw bytes the loaded compound file works on; it lives as long as the instance and
    /// is refilled, not replaced.
    /// </summary>
    private readonly MemoryStream _memoryStream = new();

    /// <summary>
    /// True only when _compoundFile was opened on _memoryStream by LoadFile, so SaveToArray may
    /// commit into that stream instead of writing a new file.
    /// </summary>
    private bool _commitAllowed = false;
    
    public SldProduct()
    {
        Clsid = DefaultClsid;
    }

    public override void Save(ICFStorage storage)
    {
        storage.Clsid = Clsid;

        // Both contents stream names are removed before writing, so a file read under the older
        // name ends up with a single stream under Contents46.
        storage.DeleteSafely(KnownSldStorageItem.Contents.Text);
        storage.DeleteSafely(KnownSldStorageItem.Contents46.Text);

        SaveContents(storage);

        SaveProducts(storage);
    }

    private void SaveContents(ICFStorage storage)
    {
        // The contents are first serialized into a memory buffer and then moved to the storage
        // stream with CloneInto.
        using var memoryStream = new MemoryStream();
        using var onStorageStream = storage.GetOrAddStream(KnownSldStorageItem.Contents46.Text);

        SaveContents(memoryStream);
        memoryStream.CloneInto(onStorageStream);
    }

    private void SaveContents(Stream stream)
    {
        using var memoryStream = new MemoryStream();
        using IBinaryWriter writer = new BinaryWriter(memoryStream);

        SaveContents(writer);

        memoryStream.CloneInto(stream);
    }

    /// <summary>
    /// Binary layout: class id, version, attributes, an Int32 operation count, then each operation;
    /// LoadContents reads the same fields in the same order.
    /// </summary>
    private void SaveContents(IBinaryWriter writer)
    {
        writer.WriteGuid(Clsid);
        Version.Save(writer);
        Attributes.Save(writer);

        writer.Write(Operations.Count);
        foreach (var operation in Operations)
        {
            operation.Save(writer);
        }
    }

    private void SaveProducts(ICFStorage storage)
    {
        // The storages of products that were removed since the load are deleted.
        var names = Products.Select(p => p.ArticleId.ToString("x8", CultureInfo.InvariantCulture)).ToList();
        // A hex-named sub-storage whose name matches no current article id, formatted as eight
        // lowercase hex digits (255 becomes 000000ff), is deleted.
        storage.VisitEntriesSafe(item =>
        {
            if (IsItemArticleNumber(item.Name) && !names.Contains(item.Name)) storage.DeleteSafely(item.Name);
        }, false);

        foreach (var product in Products)
        {
            var subStorageName = product.ArticleId.ToString("x8", CultureInfo.InvariantCulture);
            var subStorage = storage.GetOrAddStorage(subStorageName);

            product.Save(subStorage);
        }
    }

    protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
    {
        if (item.Name is KnownSldStorageItem.Contents.Text or KnownSldStorageItem.Contents46.Text)
        {
            var memoryStream = item.GetAsStreamCopy();
            LoadContents(memoryStream);
            memoryStream.Dispose();
            return;
        }

        if (item is ICFStorage subStorage)
        {
            // A hex-named sub-storage that fails to load as a product is not added and falls
            // through to the exception below, like any other unknown entry.
            if (IsItemArticleNumber(item.Name) && TryToLoadProduct(subStorage, out UldProduct uldProduct))
            {
                Products.Add(uldProduct);
                return;
            }
        }

        throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for SldProduct.");
    }

    /// <summary>
    /// Any exception during loading is swallowed; the partly loaded product is disposed, and false
    /// makes LoadItem reject the storage.
    /// </summary>
    private static bool TryToLoadProduct(ICFStorage storage, out UldProduct uldProduct)
    {
        uldProduct = null;

        try
        {
            uldProduct = new UldProduct();
            uldProduct.Load(storage);
            return true;
        }
        catch
        {
            uldProduct?.Dispose();
            return false;
        }
    }

    protected override void PrepareLoad(ICFStorage storage)
    {
        base.PrepareLoad(storage);

        // Products from an earlier load are disposed before the list is cleared. Clsid and Version
        // are not reset here and change only when a contents stream is read.
        Products.ForEach(i => (i as UldProduct)?.Dispose());
        Products.Clear();

        Operations.Clear();
        Attributes.Clear();
    }

    protected override void LoadContents(IBinaryReader reader)
    {
        Clsid = reader.ReadGuid();
        Version.Load(reader);
        Attributes.Load(reader);

        // A count of zero or less reads no operations; each loaded operation gets this product as
        // its parent.
        int operationCount = reader.ReadInt32();
        for (int i = 0; i < operationCount; i++)
        {
            var operation = new SldOperation(this);
            operation.Load(reader);
            Operations.Add(operation);
        }
    }

    public void LoadFile(string fileName)
    {
        FileName = fileName;

        byte[] bytes = File.ReadAllBytes(FileName);
        LoadBytesIntoStream(bytes);
        LoadFile();
    }

    public void LoadFile(byte[] data)
    {
        LoadBytesIntoStream(data);
        LoadFile();
    }

    private void LoadBytesIntoStream(byte[] data)
    {
        // Truncating first keeps bytes of a longer earlier file from trailing the new data.
        _memoryStream.SetLength(0);
        _memoryStream.Position = 0;
        _memoryStream.Write(data, 0, data.Length);
    }

    /// <summary>
    /// Every load opens a new compound file on the refilled stream and disposes the earlier one.
    /// Commit is allowed only for a file opened this way.
    /// </summary>
    private void LoadFile()
    {
        _compoundFile?.Dispose();
        _compoundFile = new M3DToolBox.CompoundFile.CompoundFile(_memoryStream, CFSUpdateMode.Update, CFSConfiguration.SectorRecycle | CFSConfiguration.EraseFreeSectors);
        _commitAllowed = true;

        Load(_compoundFile.RootStorage);
    }

    /// <summary>
    /// A loaded file is committed in place. A file created by Save is written into the cleared
    /// memory stream instead. Either way a copy of the stream is shrunk and returned, so the open
    /// file keeps the layout it commits into.
    /// </summary>
    public byte[] SaveToArray()
    {
        Save();

        if (_commitAllowed)
        {
            _compoundFile?.Commit();
        }
        else
        {
            // Truncating drops bytes left from an earlier SaveToArray before the fresh file is
            // written.
            _memoryStream.SetLength(0);
            _memoryStream.Position = 0;

            _compoundFile?.Save(_memoryStream);
        }

        using var shrunk = new MemoryStream();
        _memoryStream.WriteTo(shrunk);
        CompoundFile.ShrinkCompoundFile(shrunk);

        return shrunk.ToArray();
    }

    public void SaveFile(string fileName)
    {
        FileName = fileName;

        byte[] bytes = SaveToArray();
        File.WriteAllBytes(fileName, bytes);
    }

    private static bool IsItemArticleNumber(string item)
    {
        // Any name that parses as a hexadecimal Int32, such as 000000ff or 1A, counts as an
        // article-number storage; values too large for an Int32 fail.
        return int.TryParse(item, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
    }

    /// <summary>
    /// A file qualifies when it has at least one of the two contents streams and every other root
    /// entry is hex-named; whether those entries load as products is not checked.
    /// </summary>
    private static bool AreItemsCorrect(string[] items)
    {
        if (!items.Contains(KnownSldStorageItem.Contents.Text, StringComparer.Ordinal) &&
            !items.Contains(KnownSldStorageItem.Contents46.Text, StringComparer.Ordinal))
        {
            return false; // no contents found
        }

        return items.Except(new[] { KnownSldStorageItem.Contents.Text, KnownSldStorageItem.Contents46.Text }).All(IsItemArticleNumber);
    }

    public bool IsFileReadable(string fileName)
    {
        return CompoundFileHelpers.IsFileReadable(fileName, AreItemsCorrect);
    }

    public bool IsFileReadable(byte[] data)
    {
        return CompoundFileHelpers.IsFileReadable(data, AreItemsCorrect);
    }

    private void Save()
    {
        // With no loaded file a new version 3 compound file is created, and _commitAllowed is
        // cleared so SaveToArray writes it out instead of committing.
        var storage = _compoundFile?.RootStorage;

        if (storage == null)
        {
            _compoundFile = new M3DToolBox.CompoundFile.CompoundFile(CFSVersion.Ver_3, CFSConfiguration.SectorRecycle | CFSConfiguration.EraseFreeSectors);
            storage = _compoundFile.RootStorage;
            _commitAllowed = false;
        }

        Save(storage);
    }

    public void Dispose()
    {
        // Products are released first, then the compound file, and last the memory stream it was
        // opened on.
        Products.ForEach(p => p.Dispose());
        _compoundFile?.Dispose();
        _memoryStream.Dispose();
    }
}
