// Builds a product with one data item, one light emitting object, one lamp and a photometric
// object, saves it to the file named on the command line, loads it back and prints some values.
using System;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.LampData;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Photometry;

var product = new UldProduct { ArticleId = 4711, Manufacturer = "Example Lighting" };
product.Texts[2057].ArticleName = "Downlight 20W";
var dataItem = new UldDataItem();
product.DataItems.Add(dataItem);
var leo = new UldLightEmittingObject(false);
dataItem.LightEmittingObjs.Add(leo);
leo.LampDatas.Add(new UldLampData { TotalFlux = 2000, ColorTemperature = 3000 });
leo.PhotometricObject = new UldPhotometricObject
{
    CAngles = new[] { 0.0, 90, 180, 270 },
    GAngles = new[] { 0.0, 45, 90 },
    IntensityValues = new[] { 300.0, 200, 0, 310, 190, 0, 300, 200, 0, 290, 210, 0 },
};
product.SaveFile(args[0]);

var loaded = new UldProduct();
loaded.LoadFile(args[0]);
var loadedLeo = loaded.DataItems[0].LightEmittingObjs[0];
Console.WriteLine($"Article {loaded.ArticleId} by {loaded.Manufacturer}: {loaded.Texts[2057].ArticleName}");
Console.WriteLine($"Lamp flux {loadedLeo.LampDatas[0].TotalFlux} lm at {loadedLeo.LampDatas[0].ColorTemperature} K");
Console.WriteLine($"Maximum intensity {loadedLeo.PhotometricObject.IMax} cd at C{loadedLeo.PhotometricObject.CIMax} G{loadedLeo.PhotometricObject.GIMax}");
