/*
 * Contract for one node of a luminaire tree: it links up to its product and parent item, holds
 * child data items and two lists of light emitting objects, and carries placement, a 3D model with
 * its own size, rotation and position, texts, user properties and rotate settings. In the tests
 * the lists are live: adding or removing objects updates Type and each object's Parent and
 * IsEmergency.
 */
using System;
using System.Collections.Generic;
using M3DToolBox.Abstract;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.UserProperty;

namespace UnifiedLuminaireDataTools.Abstract.DataItem;

/// <summary>
/// A part of a luminaire.
/// </summary>
public interface IUldDataItem : IContainer, IDisposable
{
    IUldProduct Product { get; set; }
    IUldDataItem Parent { get; set; }
    int ArticleId { get; set; }
    DataItemType Type { get; set; }
    Shape3dCodes Shape { get; set; }
    bool IsRotatable { get; set; }
    /// <summary>
    /// The tests show that an object added here gets this item as Parent, and that Type becomes
    /// Luminaire.
    /// </summary>
    IList<IUldLightEmittingObject> LightEmittingObjs { get; }
    /// <summary>
    /// Objects added here get IsEmergency set to true; Type falls back to None only once both lists
    /// are empty.
    /// </summary>
    IList<IUldLightEmittingObject> EmergencyLightEmittingObjs { get; }
    IList<IUldDataItem> DataItems { get; }
    /// <summary>
    /// May be null; the tests show that a null model is still null after a save and a load.
    /// </summary>
    IM3dDescr Model3D { get; set; }
    /// <summary>
    /// The tests show that one item with this set turns the mode on for its whole product.
    /// </summary>
    bool UseAdvancedJointMode { get; set; }
    string Manufacturer { get; set; }
    IRgbColor Color { get; set; }
    Vector3D Size { get; set; }
    Vector3D Rotation { get; set; }
    Vector3D Position { get; set; }
    bool IsIncludedInMeasurement { get; set; }
    Vector3D SizeM3D { get; set; }
    Vector3D RotationM3D { get; set; }
    Vector3D PositionM3D { get; set; }
    string M3DName { get; set; }
    JointRotationOrder RotationOrder { get; set; }
    IDataItemTexts Texts { get; }
    IUserProperties UserProperties { get; }
    IDataItemRotateParams RotateParams { get; }
}
