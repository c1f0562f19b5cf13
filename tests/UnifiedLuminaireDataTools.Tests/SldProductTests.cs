/*
 * Checks saving and loading of a collection of products with its string attributes and operations,
 * both to a file and to bytes. Collection builds two products with article ids 255 and 4711, each
 * holding one data item with the next id. Other tests edit the saved compound file with
 * TestData.Edit. They check that loading replaces earlier content, that the older contents stream
 * name is still read, that unknown storages stop the load, and what IsFileReadable accepts.
 */
using System.IO;
using System.Linq;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.Sld;
using Xunit;

namespace UnifiedLuminaireDataTools.Tests;

public class SldProductTests
{
    private static SldProduct Collection()
    {
        var sld = new SldProduct();
        foreach (var id in new[] { 255, 4711 })
        {
            var product = new UldProduct { ArticleId = id, Manufacturer = "M" + id };
            product.DataItems.Add(new UldDataItem { ArticleId = id + 1 });
            sld.Products.Add(product);
        }

        sld.Attributes["Catalogue"] = "2026";
        sld.Attributes["Region"] = "EU";
        sld.Operations.Add(new SldOperation { ArticleId = 255 });
        sld.Operations.Add(new SldOperation { ArticleId = 4711 });
        return sld;
    }

    private static SldProduct Load(byte[] data)
    {
        var sld = new SldProduct();
        sld.LoadFile(data);
        return sld;
    }

    [Fact]
    public void WrittenCollectionReadsBack()
    {
        var path = Path.GetTempFileName();
        Collection().SaveFile(path);
        var fromFile = new SldProduct();
        fromFile.LoadFile(path);

        foreach (var sld in new[] { fromFile, Load(Collection().SaveToArray()) })
        {
            // Both copies carry the class id and version that a save writes.
            Assert.Equal(new SldProduct().Clsid, sld.Clsid);
            Assert.Equal("4.13.0.2", sld.Version.ToString());
            Assert.Equal("EU", sld.Attributes["Region"]);
            Assert.Equal(new[] { 255, 4711 }, sld.Operations.Select(o => o.ArticleId));
            Assert.Equal(SldOperationType.Undefined, sld.Operations[0].OperationType);
            // The manufacturers are sorted before comparing, so the test does not depend on the
            // order the products are read in.
            Assert.Equal(new[] { "M255", "M4711" }, sld.Products.Select(p => p.Manufacturer).OrderBy(m => m));
            Assert.All(sld.Products, p => Assert.Equal(p.ArticleId + 1, p.DataItems.Single().ArticleId));
        }
    }

    [Fact]
    public void LoadingAgainReplacesAndAnEditIsSaved()
    {
        var sld = Collection();
        sld.SaveToArray();
        var other = new SldProduct { Attributes = { ["Region"] = "Asia" } };
        // Loading replaces the content: the products saved earlier are gone and the attribute
        // comes from the new bytes.
        sld.LoadFile(other.SaveToArray());
        Assert.Empty(sld.Products);
        Assert.Equal("Asia", sld.Attributes["Region"]);

        sld.LoadFile(Collection().SaveToArray());
        // Loading the same collection twice still gives two products and two operations, not four.
        sld.LoadFile(Collection().SaveToArray());
        Assert.Equal(2, sld.Products.Count);
        Assert.Equal(2, sld.Operations.Count);

        sld.Attributes["Region"] = "World";
        var loaded = Load(sld.SaveToArray());
        Assert.Equal("World", loaded.Attributes["Region"]);
        Assert.Equal(2, loaded.Products.Count);

        loaded.Products.RemoveAll(p => p.ArticleId == 255);
        Assert.Equal(4711, Load(loaded.SaveToArray()).Products.Single().ArticleId);
    }

    [Fact]
    public void OlderContentsNameLoadsAndIsSavedUnderTheNewer()
    {
        var bytes = TestData.Edit(Collection().SaveToArray(), root =>
        {
            // Copies the Contents46 stream into a stream named Contents and then drops Contents46,
            // making a file in the older layout.
            using (var from = root.OpenStream(KnownSldStorageItem.Contents46.Text))
            using (var to = root.CreateStream(KnownSldStorageItem.Contents.Text))
            {
                from.CopyTo(to);
            }

            root.Delete(KnownSldStorageItem.Contents46.Text);
        });
        var sld = Load(bytes);
        Assert.Equal("2026", sld.Attributes["Catalogue"]);

        var saved = sld.SaveToArray();
        // After loading the older layout, the save writes only Contents46.
        TestData.Edit(saved, root =>
        {
            Assert.True(root.ContainsEntry(KnownSldStorageItem.Contents46.Text));
            Assert.False(root.ContainsEntry(KnownSldStorageItem.Contents.Text));
        });
        Assert.True(sld.IsFileReadable(saved));
    }

    [Fact]
    public void NonHexOrFailingProductStorageAbortsTheLoad()
    {
        // A storage whose name is not hexadecimal is rejected.
        var nonHex = TestData.Edit(Collection().SaveToArray(), root => root.CreateStorage("Product"));
        Assert.Throws<UnknownStorageItemException>(() => Load(nonHex));

        // A hex-named but empty storage fails to load as a product, and the load aborts with the
        // same exception.
        var failing = TestData.Edit(Collection().SaveToArray(), root => root.CreateStorage("0000abcd"));
        Assert.Throws<UnknownStorageItemException>(() => Load(failing));
    }

    [Fact]
    public void ReadableCheck()
    {
        var sld = new SldProduct();
        var path = Path.GetTempFileName();
        Collection().SaveFile(path);
        Assert.True(sld.IsFileReadable(path));
        Assert.True(sld.IsFileReadable(File.ReadAllBytes(path)));

        var bytes = Collection().SaveToArray();
        // IsFileReadable fails without the Contents46 stream, with an extra unknown stream, and on
        // four bytes that are too short to be a compound file.
        Assert.False(sld.IsFileReadable(TestData.Edit(bytes, root => root.Delete(KnownSldStorageItem.Contents46.Text))));
        Assert.False(sld.IsFileReadable(TestData.Edit(bytes, root => root.CreateStream("Notes"))));
        Assert.False(sld.IsFileReadable(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }));
    }
}
