/*
 * Round-trips UldProduct through save and load and checks what survives. It covers every value of
 * a full product, parent links rebuilt on load, contents replaced by a new load, edits and
 * removals made after loading, older or shortened version data, rejection of unknown storages, the
 * readability check, the checksum and the mounting-type to reference-plane mapping. Most tests
 * build a product with TestData.FullProduct, save it to bytes or a file, may patch the saved
 * storage tree through TestData.Edit, and load the result into a fresh UldProduct. Each assertion
 * therefore sees only what the saved bytes carry.
 */
using System;
using System.IO;
using System.Linq;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.DataItem;
using Xunit;

namespace UnifiedLuminaireDataTools.Tests;

public class UldProductTests
{
    [Fact]
    public void WrittenProductIsACompoundFileThatReadsBackEveryValue()
    {
        // The file path and the byte-array routes are both saved here so that the loop below runs
        // the same assertions on each load overload.
        var path = System.IO.Path.GetTempFileName();
        TestData.FullProduct().SaveFile(path);
        var bytes = TestData.FullProduct().SaveToArray();
        // Saved output starts with the compound file signature, so the array holds a whole
        // compound file and not a single stream.
        Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, bytes.Take(4));

        // Each product is loaded by Load into its own fresh instance, one per overload, and both
        // must read back identically.
        foreach (var product in new[] { Load(p => p.LoadFile(path)), Load(p => p.LoadFile(bytes)) })
        {
            Assert.Equal(4711, product.ArticleId);
            Assert.Equal("EUR", product.Currency);
            Assert.Equal("G-1", product.GlobalId);
            Assert.Equal("Tender", product.Texts[2057].TenderText);
            Assert.Equal("Einbauleuchte", product.Texts[1031].ArticleName);
            Assert.Equal(3, product.DefaultMountingParams[UldMountingTypes.Pendant].DefaultMountingHeight);
            Assert.Equal("IP54", product.UserProperties["Protection"][2057].Value);
            Assert.Equal("http://pictures/1", product.Pictures.Single().Url);
            Assert.Equal(new[] { 1, 2 }, product.FilterController.FilterRelations.Single().FilterIds);
            Assert.Equal("Blue", product.FilterController.Filters[1].SpectrumName);

            Assert.Equal(2, product.DataItems.Count);
            var housing = product.DataItems[0];
            // Loading links each child back to its owner: items to the product, light emitting
            // objects to their item, and lamps and photometry to their light emitting object.
            Assert.Same(product, housing.Product);
            Assert.Equal("O-10", housing.Texts[2057].OrderNo);
            Assert.Equal(new[] { "LEO A", "LEO B" }, housing.LightEmittingObjs.Select(l => l.Name));
            Assert.True(housing.EmergencyLightEmittingObjs.Single().IsEmergency);
            var leo = housing.LightEmittingObjs[0];
            Assert.Same(housing, leo.Parent);
            // Lamp order is kept, so index 0 is the 1000 flux lamp and index 1 the 500 one; each
            // lamp also carries its own photometric object with a different IMax.
            Assert.Equal(new[] { 1000.0, 500 }, leo.LampDatas.Select(l => l.TotalFlux));
            Assert.Same(leo, leo.LampDatas[0].LightEmittingObj);
            Assert.Same(leo, leo.PhotometricObject.UldLightEmittingObject);
            Assert.Equal(110, leo.PhotometricObject.IMax);
            Assert.Equal(220, leo.LampDatas[1].PhotometricObject.IMax);
            Assert.Equal("LED", leo.LampSelectionDatas.Single().LampType);
            Assert.Equal(new[] { 0.9, 0.8 }, leo.MaintenanceFactors.CleanFactors);
            Assert.Equal(new[] { 0.0, 10000 }, leo.LampDatas[0].MaintenanceFactors.BurningTimes);
            Assert.Equal("LED 840 de", leo.LampDatas[0].Texts[1031].Name);
            Assert.Equal(81, leo.LampDatas[0].SpectrumData.Intensities.Length);

            // Data items can nest. The nested item's Parent is the containing item, while Product
            // still points at the root product.
            var nested = product.DataItems[1].DataItems.Single();
            Assert.Equal(21, nested.ArticleId);
            Assert.Same(product.DataItems[1], nested.Parent);
            Assert.Same(product, nested.Product);
        }
    }

    /// <summary>
    /// A used instance must drop its earlier contents on load. Loading the full product twice still
    /// gives 2 items and 1 picture rather than doubled lists, and a later load of the small product
    /// leaves no filter controller.
    /// </summary>
    [Fact]
    public void LoadingAgainReplacesTheContents()
    {
        var bytes = TestData.FullProduct().SaveToArray();
        var other = new UldProduct { ArticleId = 1 };
        other.DataItems.Add(new UldDataItem());
        var otherBytes = other.SaveToArray();
        var product = new UldProduct();
        product.LoadFile(otherBytes);
        product.LoadFile(bytes);
        product.LoadFile(bytes);
        Assert.Equal(2, product.DataItems.Count);
        Assert.Single(product.Pictures);

        product.LoadFile(otherBytes);
        Assert.Equal(1, product.ArticleId);
        Assert.Single(product.DataItems);
        Assert.Null(product.FilterController);
    }

    /// <summary>
    /// A product that has already been saved once must still take over all the contents of
    /// different bytes when loaded.
    /// </summary>
    [Fact]
    public void ProductSavedAsNewLoadsOtherBytes()
    {
        var product = TestData.FullProduct();
        product.SaveToArray();
        var other = new UldProduct { ArticleId = 1 };
        other.DataItems.Add(new UldDataItem());

        product.LoadFile(other.SaveToArray());

        Assert.Equal(1, product.ArticleId);
        Assert.Single(product.DataItems);
    }

    /// <summary>
    /// Changes made after a load, and one more made between two saves, must all be in the last
    /// saved bytes, while untouched values keep what was loaded.
    /// </summary>
    [Fact]
    public void EditedProductKeepsTheChangesOverTwoSaves()
    {
        var product = new UldProduct();
        product.LoadFile(TestData.FullProduct().SaveToArray());
        product.Texts[2057].ArticleName = "D";
        product.DataItems[0].LightEmittingObjs[0].LampDatas[0].TotalFlux = 1234;
        // The added item goes last, so the saved order is the two loaded items, 10 and 20,
        // followed by 30.
        product.DataItems.Add(new UldDataItem { ArticleId = 30 });
        product.SaveToArray();
        product.Manufacturer = "M";
        var bytes = product.SaveToArray();

        var loaded = new UldProduct();
        loaded.LoadFile(bytes);
        Assert.Equal("D", loaded.Texts[2057].ArticleName);
        Assert.Equal("M", loaded.Manufacturer);
        Assert.Equal(1234, loaded.DataItems[0].LightEmittingObjs[0].LampDatas[0].TotalFlux);
        Assert.Equal(new[] { 10, 20, 30 }, loaded.DataItems.Select(d => d.ArticleId));
        Assert.Equal("Einbauleuchte", loaded.Texts[1031].ArticleName);
        Assert.Equal(500, loaded.DataItems[0].LightEmittingObjs[0].LampDatas[1].TotalFlux);
        // Saved storages carry class ids: the root storage and the data item storages each get a
        // fixed CLSID, and the added item is written as the third item storage, DataItem2.
        TestData.Edit(bytes, root =>
        {
            Assert.Equal(Guid.Parse("1CB11142-62C6-11D4-A254-0060086E6D73"), root.CLSID);
            Assert.Equal(Guid.Parse("1CB11144-62C6-11D4-A254-0060086E6D73"), root.OpenStorage("DataItem2").CLSID);
        });
    }

    /// <summary>
    /// Removals must not leave old storages behind that come back on reload, so each cleared list,
    /// removed entry, nulled photometric object and dropped filter controller is checked after
    /// loading.
    /// </summary>
    [Fact]
    public void ItemsRemovedFromALoadedProductAreNotSavedAgain()
    {
        var product = new UldProduct();
        product.LoadFile(TestData.FullProduct().SaveToArray());
        product.Pictures.Clear();
        product.DataItems[1].DataItems.Clear();
        var housing = product.DataItems[0];
        housing.LightEmittingObjs.RemoveAt(1);
        housing.EmergencyLightEmittingObjs.Clear();
        // Removing lamp 0 leaves the 500 flux lamp as the only one, which the reload asserts.
        housing.LightEmittingObjs[0].LampDatas.RemoveAt(0);
        housing.LightEmittingObjs[0].PhotometricObject = null;
        product.FilterController.Filters.RemoveAt(0);
        product.FilterController.FilterRelations.Clear();

        var loaded = Load(p => p.LoadFile(product.SaveToArray()));
        Assert.Empty(loaded.Pictures);
        Assert.Empty(loaded.DataItems[1].DataItems);
        housing = loaded.DataItems[0];
        Assert.Equal("LEO A", housing.LightEmittingObjs.Single().Name);
        Assert.Empty(housing.EmergencyLightEmittingObjs);
        Assert.Equal(500, housing.LightEmittingObjs[0].LampDatas.Single().TotalFlux);
        Assert.Null(housing.LightEmittingObjs[0].PhotometricObject);
        Assert.Equal("Blue", loaded.FilterController.Filters.Single().SpectrumName);
        Assert.Empty(loaded.FilterController.FilterRelations);

        // A second round removes the first item and the filter controller from an already reloaded
        // product, so only item 20 must remain.
        loaded.DataItems.RemoveAt(0);
        loaded.FilterController = null;
        var again = Load(p => p.LoadFile(loaded.SaveToArray()));
        Assert.Equal(20, again.DataItems.Single().ArticleId);
        Assert.Null(again.FilterController);
    }

    /// <summary>
    /// Contents of version 1.10 may stop before the rotation flags. Here the last 12 bytes of
    /// CONTENTS are cut, so RotLdcBy90Degrees loads false even though it was saved true.
    /// UseAdvancedJointMode comes out true, and earlier fields such as the tender text still load.
    /// </summary>
    [Fact]
    public void ContentsOfVersionTenMayEndBeforeTheRotationFlags()
    {
        var product = TestData.FullProduct();
        product.GlobalId = string.Empty;
        product.RotLdcBy90Degrees = true;
        var bytes = TestData.Edit(product.SaveToArray(), root =>
        {
            // Marks the root storage as version 1.10 before its CONTENTS stream is shortened.
            TestData.SetVersion(root, 1, 10);
            using var contents = root.OpenStream("CONTENTS");
            contents.SetLength(contents.Length - 12);
        });

        var loaded = new UldProduct();
        loaded.LoadFile(bytes);
        Assert.True(loaded.UseAdvancedJointMode);
        Assert.False(loaded.RotLdcBy90Degrees);
        Assert.Equal("Tender", loaded.Texts[2057].TenderText);
    }

    /// <summary>
    /// Items marked with older versions load only the fields those versions hold. Later fields come
    /// back as defaults: 0 price, empty tender text, 0 id, no intervals and 0 beam angle, while
    /// older fields still load. After a save, each Version is raised to the current one: 1.18 for
    /// the product and light emitting object, 1.5 for lamp data.
    /// </summary>
    [Fact]
    public void OlderItemsLoadTheirFieldsAndAreRaisedOnSave()
    {
        var bytes = TestData.Edit(TestData.FullProduct().SaveToArray(), root =>
        {
            TestData.SetVersion(root, 1, 4);
            var leo = TestData.Path(root, "DataItem0", "LightEmittingObj0");
            TestData.SetVersion(leo, 1, 0);
            TestData.SetVersion(TestData.Path(leo, "LampData0"), 1, 2);
        });
        var product = new UldProduct();
        product.LoadFile(bytes);

        Assert.Equal("Downlight", product.Texts[2057].ArticleName);
        Assert.Equal(0, product.GrossPrice);
        Assert.Equal(string.Empty, product.Texts[2057].TenderText);
        var leo = product.DataItems[0].LightEmittingObjs[0];
        Assert.Equal("LEO A", leo.Name);
        Assert.Equal(0, leo.Id);
        Assert.Empty(leo.MaintenanceFactors.Intervals);
        var lamp = leo.LampDatas[0];
        Assert.Equal("LampMaker", lamp.Manufacturer);
        Assert.Equal(0, lamp.BeamAngle);
        Assert.Equal(3000, lamp.ColorTemperature);

        product.SaveToArray();
        Assert.Equal("1.18", product.Version.ToString());
        Assert.Equal("1.18", ((UldItemBase) leo).Version.ToString());
        Assert.Equal("1.5", ((UldItemBase) lamp).Version.ToString());
    }

    /// <summary>
    /// An extra storage named Bogus inside a data item is not a known entry, so loading throws
    /// UnknownStorageItemException instead of skipping it.
    /// </summary>
    [Fact]
    public void UnknownEntryAbortsTheLoad()
    {
        var bytes = TestData.Edit(TestData.FullProduct().SaveToArray(),
            root => TestData.Path(root, "DataItem0").CreateStorage("Bogus"));

        Assert.Throws<UnknownStorageItemException>(() => new UldProduct().LoadFile(bytes));
    }

    /// <summary>
    /// IsFileReadable accepts the saved file both by path and by bytes. It returns false, without
    /// throwing, for a saved empty product, for bytes that are not a compound file and for a path
    /// that does not exist.
    /// </summary>
    [Fact]
    public void ReadableCheck()
    {
        var path = System.IO.Path.GetTempFileName();
        var product = TestData.FullProduct();
        product.SaveFile(path);
        Assert.True(product.IsFileReadable(path));
        Assert.True(product.IsFileReadable(File.ReadAllBytes(path)));

        Assert.False(product.IsFileReadable(new UldProduct().SaveToArray()));
        Assert.False(product.IsFileReadable(new byte[] { 1, 2, 3 }));
        Assert.False(product.IsFileReadable(path + ".missing"));
    }

    /// <summary>
    /// CalculateChecksum works from the current contents, while Checksum is saved and loaded as
    /// stored. A recalculation after load therefore matches until a field such as Country changes.
    /// </summary>
    [Fact]
    public void ChecksumIsSavedAndFollowsTheContents()
    {
        var product = TestData.FullProduct();
        product.Checksum = product.CalculateChecksum();
        var loaded = new UldProduct();
        loaded.LoadFile(product.SaveToArray());
        Assert.Equal(product.Checksum, loaded.Checksum);
        Assert.Equal(loaded.Checksum, loaded.CalculateChecksum());

        loaded.Country = 49;
        Assert.NotEqual(loaded.Checksum, loaded.CalculateChecksum());
    }

    /// <summary>
    /// Each mounting type maps to one reference plane, and 99, which is not one of the named types,
    /// falls through to None.
    /// </summary>
    [Theory]
    [InlineData(UldMountingTypes.SurfaceMounted, UldReferencePlanes.Ceiling)]
    [InlineData(UldMountingTypes.Recessed, UldReferencePlanes.Ceiling)]
    [InlineData(UldMountingTypes.Pendant, UldReferencePlanes.Ceiling)]
    [InlineData(UldMountingTypes.CableSpanned, UldReferencePlanes.Ceiling)]
    [InlineData(UldMountingTypes.FloodLight, UldReferencePlanes.Ceiling)]
    [InlineData(UldMountingTypes.PylonAnnexe, UldReferencePlanes.Pylon)]
    [InlineData(UldMountingTypes.PylonTop, UldReferencePlanes.Pylon)]
    [InlineData(UldMountingTypes.Standing, UldReferencePlanes.Floor)]
    [InlineData(UldMountingTypes.Floorrecessed, UldReferencePlanes.Floor)]
    [InlineData(UldMountingTypes.WallMounted, UldReferencePlanes.Wall)]
    [InlineData(UldMountingTypes.WallRecessed, UldReferencePlanes.Wall)]
    [InlineData(UldMountingTypes.TableStanding, UldReferencePlanes.WorkingPlane)]
    [InlineData((UldMountingTypes) 99, UldReferencePlanes.None)]
    public void ReferencePlaneFollowsTheMountingType(UldMountingTypes mounting, UldReferencePlanes plane)
    {
        Assert.Equal(plane, new UldProduct { MountingType = mounting }.GetReferencePlaneFromMountingType());
    }

    /// <summary>
    /// Runs one load call on a new product and returns it, so every load in these tests starts from
    /// an empty instance.
    /// </summary>
    private static UldProduct Load(Action<UldProduct> load)
    {
        var product = new UldProduct();
        load(product);
        return product;
    }
}
