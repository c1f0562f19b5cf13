/*
 * xUnit tests for data items. They check that nesting or a per-item flag turns on the product's
 * advanced joint mode, that the light emitting object lists set Type, Parent and IsEmergency, and
 * that rotate parameters, extra 3D model storages and a null model survive SaveToArray and
 * LoadFile. TestData supplies a full product and edits saved bytes as a compound file.
 */
using System.Linq;
using M3DToolBox.Abstract.DIALux;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using Xunit;

namespace UnifiedLuminaireDataTools.Tests;

public class DataItemTests
{
    [Fact]
    public void NestedOrAdvancedItemTurnsTheModeOnForTheWholeProduct()
    {
        // A child under a top-level item is enough; no item sets the flag itself.
        var nesting = new UldProduct();
        var parent = new UldDataItem();
        parent.DataItems.Add(new UldDataItem());
        nesting.DataItems.Add(parent);
        Assert.True(nesting.UseAdvancedJointMode);

        var advanced = new UldProduct();
        advanced.DataItems.Add(new UldDataItem());
        // Flat items leave the mode off until an added item carries the flag itself.
        Assert.False(advanced.UseAdvancedJointMode);
        advanced.DataItems.Add(new UldDataItem { UseAdvancedJointMode = true });
        Assert.True(advanced.UseAdvancedJointMode);

        var loaded = new UldProduct();
        loaded.LoadFile(TestData.FullProduct().SaveToArray());
        Assert.True(loaded.UseAdvancedJointMode);
        // Checks the top-level items and the children of the second item, so after loading the
        // flag has reached nested items too.
        Assert.All(loaded.DataItems.Concat(loaded.DataItems[1].DataItems), d => Assert.True(d.UseAdvancedJointMode));
    }

    [Fact]
    public void LightEmittingObjectsSwitchTheType()
    {
        var item = new UldDataItem();
        var leo = new UldLightEmittingObject(false);
        var emergency = new UldLightEmittingObject(false);
        item.LightEmittingObjs.Add(leo);
        // The first add switches Type to Luminaire, and the list sets the object's Parent.
        Assert.Equal(DataItemType.Luminaire, item.Type);
        Assert.Same(item, leo.Parent);

        item.EmergencyLightEmittingObjs.Add(emergency);
        // Built with false like leo, yet the emergency list marks it.
        Assert.True(emergency.IsEmergency);
        // Luminaire stays while the emergency list still holds an object; RemoveAt(0) then empties
        // both lists, and Type returns to None.
        item.LightEmittingObjs.Remove(leo);
        Assert.Equal(DataItemType.Luminaire, item.Type);
        item.EmergencyLightEmittingObjs.RemoveAt(0);
        Assert.Equal(DataItemType.None, item.Type);
    }

    [Fact]
    public void RotateParamsAndModelSurvive()
    {
        var product = TestData.FullProduct();
        var axis = product.DataItems[0].RotateParams.AxisParams[2];
        axis.IsRotatable = true;
        axis.Max = 45;
        axis.Step = 5;
        // Plants a three-byte Vertices stream under DataItem1/Model3D/Mesh in the saved compound
        // file; the second save must carry it over unchanged.
        var bytes = TestData.Edit(product.SaveToArray(), root =>
        {
            var model = TestData.Path(root, "DataItem1").CreateStorage("Model3D").CreateStorage("Mesh");
            using var stream = model.CreateStream("Vertices");
            stream.Write(new byte[] { 1, 2, 3 });
        });

        var loaded = new UldProduct();
        loaded.LoadFile(bytes);
        var loadedAxis = loaded.DataItems[0].RotateParams.AxisParams[2];
        Assert.True(loaded.DataItems[0].RotateParams.IsRotatable);
        Assert.Equal((45.0, 5.0), (loadedAxis.Max, loadedAxis.Step));
        // Axis 0 was never edited, so only axis 2 turns after loading.
        Assert.False(loaded.DataItems[0].RotateParams.AxisParams[0].IsRotatable);

        TestData.Edit(loaded.SaveToArray(), root =>
        {
            using var stream = TestData.Path(root, "DataItem1", "Model3D", "Mesh").OpenStream("Vertices");
            Assert.Equal(3, stream.Length);
        });

        // A cleared model on the second item must come back as null after a save and a load.
        loaded.DataItems[1].Model3D = null;
        var withoutModel = new UldProduct();
        withoutModel.LoadFile(loaded.SaveToArray());
        Assert.Null(withoutModel.DataItems[1].Model3D);
    }

    /// <summary>
    /// Toolbox-side rotate parameters: axis i gets Min -i, Max i, Step 1 and Default 0.5, and only
    /// axis 1 turns.
    /// </summary>
    private sealed class ToolBoxRotateParams : IUldDataItemRotateParams
    {
        public M3DToolBox.Impl.DIALux.AxisData[] AxisParams { get; } =
            Enumerable.Range(0, 3).Select(i => new M3DToolBox.Impl.DIALux.AxisData { IsRotatable = i == 1, Min = -i, Max = i, Step = 1, Default = 0.5 }).ToArray();
    }

    [Fact]
    public void RotateParamsCopyFromBothInterfaces()
    {
        // IsRotatable is true because axis 1 turns, and axis 2 gives (-2, 2, 0.5).
        var fromToolBox = new DataItemRotateParams(new ToolBoxRotateParams());
        Assert.True(fromToolBox.IsRotatable);
        Assert.Equal((-2.0, 2.0, 0.5), (fromToolBox.AxisParams[2].Min, fromToolBox.AxisParams[2].Max, fromToolBox.AxisParams[2].Default));

        // The copy builds its own axis objects: clearing axis 1 on the source afterwards leaves
        // the copy rotatable, and axis 2 keeps Step 1.
        var copy = new DataItemRotateParams(fromToolBox);
        fromToolBox.AxisParams[1].IsRotatable = false;
        Assert.True(copy.AxisParams[1].IsRotatable);
        Assert.Equal(1, copy.AxisParams[2].Step);
    }
}
