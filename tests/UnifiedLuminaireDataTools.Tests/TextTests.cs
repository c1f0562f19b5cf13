/*
 * Checks text lookup with fallback for leo and product texts, and the stored size of a text key.
 * It also checks that texts and user properties at every level survive a save and load, and how
 * RgbColor packs its channels and checks their ranges. Fallback reads one field from the container
 * it finds and gives null when the lookup fails.
 */
using System;
using System.IO;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.MathTypes;
using UnifiedLuminaireDataTools.Impl.UserProperty;
using Xunit;

namespace UnifiedLuminaireDataTools.Tests;

public class TextTests
{
    private static string Fallback<T>(ITextContainer<T> texts, int key, Func<T, string> text) =>
        texts.TryGetContainerOrFallback(key, out var container) ? text(container) : null;

    [Fact]
    public void LookupFallsBackToZeroThenToEnglish()
    {
        // Only key 2057 is filled, so asking for 1031 falls back to it.
        var leoTexts = new LeoTexts { [2057] = new LeoTextContainer { DisplayName = "en" } };
        var productTexts = new ProductTexts { [2057] = new ProductTextContainer { Family = "en" } };
        Assert.Equal("en", Fallback(leoTexts, 1031, t => t.DisplayName));
        Assert.Equal("en", Fallback(productTexts, 1031, t => t.Family));

        // Once key 0 exists, it wins over 2057 for a missing key.
        leoTexts[0] = new LeoTextContainer { DisplayName = "neutral" };
        productTexts[0] = new ProductTextContainer { Family = "neutral" };
        Assert.Equal("neutral", Fallback(leoTexts, 1031, t => t.DisplayName));
        Assert.Equal("neutral", Fallback(productTexts, 1031, t => t.Family));

        // An exact match beats both fallbacks.
        leoTexts[1031] = new LeoTextContainer { DisplayName = "de" };
        Assert.Equal("de", Fallback(leoTexts, 1031, t => t.DisplayName));

        // With no containers at all, the lookup fails and the helper gives null.
        Assert.Null(Fallback(new LeoTexts(), 1031, t => t.DisplayName));
        Assert.Null(Fallback(new ProductTexts(), 1031, t => t.Family));
    }

    [Fact]
    public void KeysAreWrittenAsSixteenBits()
    {
        var texts = new LeoTexts { [1031] = new LeoTextContainer { DisplayName = "A" } };
        var stream = new MemoryStream();
        texts.Save(stream);
        var bytes = stream.ToArray();

        // One text with key 1031 saves to 12 bytes, with the key read as a 16-bit value at byte 4.
        Assert.Equal(12, bytes.Length);
        Assert.Equal(1031, BitConverter.ToInt16(bytes, 4));
    }

    [Fact]
    public void BaseAndExtendedTextsSurviveSaveAndLoad()
    {
        var product = TestData.FullProduct();
        // Reading a missing key gives a container with empty text, and the key is then present, as
        // the loaded product shows.
        Assert.Equal(string.Empty, product.Texts[3082].ArticleName);
        var property = new UserProperty();
        property[1031] = new UserPropertyContainer { DisplayName = "Farbe", Value = "rot" };
        product.UserProperties["Colour"] = property;
        product.DataItems[0].LightEmittingObjs[0].Texts[2057].DisplayName = "Module";

        var loaded = new UldProduct();
        loaded.LoadFile(product.SaveToArray());
        Assert.True(loaded.Texts.ContainsKey(3082));
        Assert.Equal("Downlight", loaded.Texts[2057].ArticleName);
        Assert.Equal("Tender", loaded.Texts[2057].TenderText);
        Assert.Equal("rot", loaded.UserProperties["Colour"][1031].Value);
        Assert.Equal("IP", loaded.UserProperties["Protection"][2057].DisplayName);
        var item = loaded.DataItems[0];
        Assert.Equal("O-10", item.Texts[2057].OrderNo);
        Assert.Equal("Module", item.LightEmittingObjs[0].Texts[2057].DisplayName);
        Assert.Equal("L-1", item.LightEmittingObjs[0].LampDatas[0].Texts[2057].ArticleNo);
        Assert.Equal("LED 840", item.LightEmittingObjs[0].LampDatas[0].Texts[2057].Name);
    }

    [Fact]
    public void ColourUnpacksRedFromTheLowByte()
    {
        // 0x00336699 splits with red in the lowest byte: red 0x99, green 0x66, blue 0x33. The
        // double channel is the byte over 255, so green is 102/255 = 0.4.
        var color = new RgbColor(0x00336699);
        Assert.Equal((0x99, 0x66, 0x33), (color.RedInt, color.GreenInt, color.BlueInt));
        Assert.Equal(0x66 / 255.0, color.Green, 12);
        Assert.Equal(0x00336699, color.ToInt32());

        // The double setter maps 1 to 255.
        color.Blue = 1;
        Assert.Equal(255, color.BlueInt);
        // Int channels accept 0 to 255 and double channels accept 0 to 1; anything outside throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => color.RedInt = 256);
        Assert.Throws<ArgumentOutOfRangeException>(() => color.AlphaInt = -1);
        Assert.Throws<ArgumentOutOfRangeException>(() => color.Green = 1.01);
        Assert.Throws<ArgumentOutOfRangeException>(() => color.Alpha = -0.01);
    }

    [Fact]
    public void ColoursOfDataItemAndLampSurvive()
    {
        var product = TestData.FullProduct();
        // The colours of a data item and of a lamp are saved and read back as the same packed
        // values.
        product.DataItems[0].Color = new RgbColor(0x102030);
        product.DataItems[0].LightEmittingObjs[0].LampDatas[0].Color = new RgbColor(0x405060);

        var loaded = new UldProduct();
        loaded.LoadFile(product.SaveToArray());
        Assert.Equal(0x102030, loaded.DataItems[0].Color.ToInt32());
        Assert.Equal(0x405060, loaded.DataItems[0].LightEmittingObjs[0].LampDatas[0].Color.ToInt32());
    }
}
