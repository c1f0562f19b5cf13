/*
 * Holds one luminaire data item and loads and saves it as a compound-file storage. The item covers
 * manufacturer, geometry, texts, user properties, rotation limits, light-emitting objects and
 * nested data items. Loading clears all state in PrepareLoad, then dispatches each storage entry
 * by name: CONTENTS holds the fixed fields, read behind version gates, and indexed substorages
 * hold child objects. Saving upgrades the item to the current version, writes every field and
 * rewrites the child storages by index. Callback lists keep Parent links, Type and the advanced
 * joint mode flag in step as children are added or removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.MathTypes;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.MathTypes;
using UnifiedLuminaireDataTools.Impl.UserProperty;

namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    public sealed class UldDataItem : UldItemBase, IUldDataItem
    {
        private IUldProduct _product;
        private IUldDataItem _parent;
        /// <summary>
        /// Local flag that stays set once switched on; UseAdvancedJointMode also consults Product,
        /// Parent and the child count.
        /// </summary>
        private bool _useAdvancedJointMode;
        /// <summary>
        /// Class id passed to the base constructor and stamped on the storage in Save.
        /// </summary>
        private static readonly Guid DefaultClsid = Guid.Parse("1CB11144-62C6-11D4-A254-0060086E6D73");
        /// <summary>
        /// Version that Save upgrades every item to, so saved data always contains the full field
        /// set.
        /// </summary>
        private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_Current);

        public IUldProduct Product
        {
            get => _product;
            // Only ever turns joint mode on. A product with the flag set propagates it here and to
            // the children, but assigning a product without the flag leaves the local flag as it
            // was.
            set
            {
                _product = value;
                if (_product?.UseAdvancedJointMode == true)
                {
                    UseAdvancedJointMode = true;
                }
            }
        }

        public IUldDataItem Parent
        {
            get => _parent;
            // Any non-null parent forces joint mode on; clearing the parent does not turn it off,
            // because the local flag stays set.
            set
            {
                _parent = value;
                if (_parent != null)
                {
                    UseAdvancedJointMode = true;
                }
            }
        }

        public int ArticleId { get; set; }
        public DataItemType Type { get; set; }
        public Shape3dCodes Shape { get; set; }
        public bool IsRotatable { get; set; }
        public IList<IUldLightEmittingObject> LightEmittingObjs { get; }
        public IList<IUldLightEmittingObject> EmergencyLightEmittingObjs { get; }
        public IList<IUldDataItem> DataItems { get; }
        public M3DToolBox.Abstract.IM3dDescr Model3D { get; set; }
        public bool UseAdvancedJointMode
        {
            // Derived value: true if the product requests it, if there are child items, if there
            // is a parent, or if the flag was set. For example, an item with no product, parent or
            // children reports true only after it has been set to true.
            get => Product?.UseAdvancedJointMode == true || DataItems.Count > 0 || Parent != null || _useAdvancedJointMode;
            set
            {
                // Setting false is ignored, so joint mode can only be switched on. A true value is
                // pushed up to the product and down to every child, whose own setters carry it on
                // to their children.
                if (!value) return;
                _useAdvancedJointMode = true;
                if (Product != null)
                {
                    Product.UseAdvancedJointMode = true;
                }
                foreach (var item in DataItems)
                {
                    item.UseAdvancedJointMode = true;
                }
            }
        }

        public string Manufacturer { get; set; } = string.Empty;
        public IRgbColor Color { get; set; } = new RgbColor(8421504);
        public Vector3D Size { get; set; } = new Vector3D(0, 0, 0);
        public Vector3D Rotation { get; set; } = new Vector3D(0, 0, 0);
        public Vector3D Position { get; set; } = new Vector3D(0, 0, 0);
        public bool IsIncludedInMeasurement { get; set; } = true;
        public Vector3D SizeM3D { get; set; } = new Vector3D(0, 0, 0);
        public Vector3D RotationM3D { get; set; } = new Vector3D(0, 0, 0);
        public Vector3D PositionM3D { get; set; } = new Vector3D(0, 0, 0);
        public string M3DName { get; set; } = string.Empty;
        public JointRotationOrder RotationOrder { get; set; } = JointRotationOrder.ZXY;
        public IDataItemTexts Texts { get; } = new DataItemTexts();
        public IUserProperties UserProperties { get; } = new UserProperties();
        /// <summary>
        /// Three axes, each not rotatable, with a range of -180 to 180, step 0 and default 0, until
        /// RotateParams.Load overwrites them.
        /// </summary>
        public IDataItemRotateParams RotateParams { get; } = new DataItemRotateParams
        {
            AxisParams = new IAxisData[]
            {
                new AxisData()
                {
                    IsRotatable = false,
                    Min = -180.0f,
                    Max = 180.0f,
                    Step = 0,
                    Default = 0,
                },
                new AxisData()
                {
                    IsRotatable = false,
                    Min = -180.0f,
                    Max = 180.0f,
                    Step = 0,
                    Default = 0,
                },
                new AxisData()
                {
                    IsRotatable = false,
                    Min = -180.0f,
                    Max = 180.0f,
                    Step = 0,
                    Default = 0,
                },
            },
        };

        public UldDataItem() : base(DefaultClsid, DefaultVersion)
        {
            // Each light-emitting list has its own add callback with a fixed emergency flag, and
            // both share the removal handlers, whose overload is chosen by the callback signature.
            LightEmittingObjs = new ListWithCallbacks<IUldLightEmittingObject>(LeoAdded(false), LeoRemoved, LeoRemoved);
            EmergencyLightEmittingObjs = new ListWithCallbacks<IUldLightEmittingObject>(LeoAdded(true), LeoRemoved, LeoRemoved);
            // Only an add callback is supplied for child items.
            DataItems = new ListWithCallbacks<IUldDataItem>(DataItemAdded);
        }

        public UldDataItem(IUldProduct product) : this()
        {
            Product = product;
        }

        public UldDataItem(IUldDataItem parent) : this()
        {
            Parent = parent;
        }

        /// <summary>
        /// Builds the add callback for one list. isEmergency is captured so that objects added to
        /// either list get the matching flag, and any addition marks this item as a luminaire.
        /// </summary>
        private ListWithCallbacks<IUldLightEmittingObject>.AddDelegate LeoAdded(bool isEmergency)
        {
            return new ListWithCallbacks<IUldLightEmittingObject>.AddDelegate(leo =>
            {
                leo.Parent = this;
                leo.IsEmergency = isEmergency;
                Type = DataItemType.Luminaire;
            });
        }

        private void LeoRemoved(IUldLightEmittingObject obj)
        {
            LeoRemoved();
        }

        private void LeoRemoved(int index)
        {
            LeoRemoved();
        }

        /// <summary>
        /// Type falls back to None only when both lists are empty. For example, removing the last
        /// normal object while an emergency one remains keeps Luminaire.
        /// </summary>
        private void LeoRemoved()
        {
            if (LightEmittingObjs.Count == 0 && EmergencyLightEmittingObjs.Count == 0)
            {
                Type = DataItemType.None;
            }
        }

        /// <summary>
        /// Links the child to this item and to this item's product, then turns joint mode on.
        /// Setting the child's Parent also turns on the child's own flag.
        /// </summary>
        private void DataItemAdded(IUldDataItem dt)
        {
            dt.Parent = this;
            dt.Product = Product;
            UseAdvancedJointMode = true;
        }

        protected override void LoadContents(IBinaryReader reader)
        {
            base.LoadContents(reader);
            // Reset before reading so that data older than 1.10, which ends before this field,
            // yields ZXY instead of a value left over from earlier.
            RotationOrder = JointRotationOrder.ZXY;
            Manufacturer = reader.ReadUldString() ?? string.Empty;
            ArticleId = reader.ReadInt32();
            Color.Load(reader);
            Size = reader.ReadVector3D();
            Rotation = reader.ReadVector3D();
            Position = reader.ReadVector3D();
            Type = reader.ReadEnum<DataItemType>();
            Shape = reader.ReadEnum<Shape3dCodes>();
            Texts.Load(reader);

            // Each later version appends fields, so reading stops at the first gate the item's
            // version falls under. For example, a 1.6 item reads through UserProperties and skips
            // the M3D vectors, rotate params, name and rotation order.
            if (Version.IsLower(ConstantValues.UldVersion_1_5)) return;
            IsRotatable = reader.ReadInt32() != 0;
            IsIncludedInMeasurement = reader.ReadInt32() != 0;
            Texts.LoadExtended(reader);

            if (Version.IsLower(ConstantValues.UldVersion_1_6)) return;
            UserProperties.Load(reader);

            if (Version.IsLower(ConstantValues.UldVersion_1_7)) return;
            SizeM3D = reader.ReadVector3D();
            RotationM3D = reader.ReadVector3D();
            PositionM3D = reader.ReadVector3D();

            if (Version.IsLower(ConstantValues.UldVersion_1_8)) return;
            RotateParams.Load(reader);
            // The stream may end after the rotate params; in that case M3DName and RotationOrder
            // are not read.
            if (!reader.DoesStreamHaveMoreBytesToRead()) return;

            M3DName = reader.ReadUldString() ?? string.Empty;
            if (Version.IsLower(ConstantValues.UldVersion_1_10)) return;
            RotationOrder = reader.ReadEnum<JointRotationOrder>();
        }

        protected override void FinishLoad()
        {
            base.FinishLoad();
            // Any loaded child items make this item a luminaire, whatever Type CONTENTS held.
            if (DataItems.Count > 0 && Type != DataItemType.Luminaire)
            {
                Type = DataItemType.Luminaire;
            }
        }

        /// <summary>
        /// Writes every field regardless of version, in the same order LoadContents reads them.
        /// Save raises Version to current first, so the stored version matches this full layout.
        /// </summary>
        protected override void SaveContents(IBinaryWriter writer)
        {
            base.SaveContents(writer);
            writer.WriteUldString(Manufacturer);
            writer.Write(ArticleId);
            Color.Save(writer);
            writer.Write(Size);
            writer.Write(Rotation);
            writer.Write(Position);
            writer.WriteEnum(Type);
            writer.WriteEnum(Shape);
            Texts.Save(writer);
            // Booleans are written as Int32 1 or 0, matching the non-zero test on load.
            writer.Write(IsRotatable ? 0x1 : 0x0);
            writer.Write(IsIncludedInMeasurement ? 0x1 : 0x0);
            Texts.SaveExtended(writer);
            UserProperties.Save(writer);
            writer.Write(SizeM3D);
            writer.Write(RotationM3D);
            writer.Write(PositionM3D);
            RotateParams.Save(writer);
            writer.WriteUldString(M3DName);
            writer.WriteEnum(RotationOrder);
        }

        public override void Save(ICFStorage storage)
        {
            storage.Clsid = Clsid;
            // Version is raised before anything is written so that it describes the full field set
            // SaveContents emits.
            UpdateVersionTo(DefaultVersion);
            Version.Save(storage);
            SaveContents(storage);
            // Children are written as indexed substorages whose name prefixes LoadItem uses to
            // route them back into the right list.
            SaveLightEmittingObjs(storage);
            SaveEmergencyLightEmittingObjs(storage);
            SaveDataItems(storage);
            SaveModel3D(storage);
        }

        private void SaveLightEmittingObjs(ICFStorage rootStorage)
        {
            for (int i = 0; i < LightEmittingObjs.Count; i++)
            {
                // GetOrAddStorage reuses an existing substorage of the same name.
                // DeleteRemovedItems then receives the prefix and the current count to deal with
                // entries past the last index.
                var storage = rootStorage.GetOrAddStorage($"{nameof(LightEmittingObj)}{i}");
                LightEmittingObjs[i].Save(storage);
            }

            DeleteRemovedItems(rootStorage, nameof(LightEmittingObj), LightEmittingObjs.Count);
        }

        private void SaveEmergencyLightEmittingObjs(ICFStorage rootStorage)
        {
            for (int i = 0; i < EmergencyLightEmittingObjs.Count; i++)
            {
                var storage = rootStorage.GetOrAddStorage($"EmergencyLightEmittingObj{i}");
                EmergencyLightEmittingObjs[i].Save(storage);
            }

            DeleteRemovedItems(rootStorage, "EmergencyLightEmittingObj", EmergencyLightEmittingObjs.Count);
        }

        private void SaveDataItems(ICFStorage rootStorage)
        {
            for (int i = 0; i < DataItems.Count; i++)
            {
                var storage = rootStorage.GetOrAddStorage($"{nameof(DataItem)}{i}");
                DataItems[i].Save(storage);
            }

            DeleteRemovedItems(rootStorage, nameof(DataItem), DataItems.Count);
        }

        private void SaveModel3D(ICFStorage rootStorage)
        {
            if (Model3D == null)
            {
                // Without a model, any Model3D entry already in the storage is deleted so that a
                // later load does not pick it up.
                rootStorage.DeleteSafely(nameof(Model3D));
                return;
            }

            var storage = rootStorage.GetOrAddStorage(nameof(Model3D));
            Model3D.SerializeData(storage);
        }

        protected override void PrepareLoad(ICFStorage storage)
        {
            base.PrepareLoad(storage);
            LightEmittingObjs.Clear();
            EmergencyLightEmittingObjs.Clear();
            Texts.Clear();

            // Child items are disposed before being dropped from the list.
            foreach (var item in DataItems)
            {
                item.Dispose();
            }
            DataItems.Clear();

            UserProperties.Clear();
            // The old model is disposed and cleared so that a storage without a Model3D entry
            // loads as having none.
            Model3D?.Dispose();
            Model3D = null;
        }

        protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
        {
            Stream stream = null;
            switch (item.Name)
            {
                // VersionInfo holds nothing this method reads, so it is skipped here.
                case "VersionInfo":
                    // do nothing
                    break;
                case "CONTENTS":
                    // CONTENTS is read from a copy of the stream, which is disposed after the
                    // switch.
                    stream = item.GetAsStreamCopy();
                    LoadContents(stream);
                    break;
                default:
                    // Prefix checks route the indexed substorages. EmergencyLightEmittingObj names
                    // do not start with LightEmittingObj, so these two branches never overlap.
                    if (item.Name.StartsWith(nameof(LightEmittingObj), StringComparison.Ordinal))
                    {
                        var storage = item.GetAsStorage();
                        // The object is added before it is loaded, so the add callback sets
                        // Parent, IsEmergency false and Type Luminaire first.
                        var obj = new UldLightEmittingObject(false, this);
                        LightEmittingObjs.Add(obj);
                        obj.Load(storage);
                    }
                    else if (item.Name.StartsWith("EmergencyLightEmittingObj", StringComparison.Ordinal))
                    {
                        var storage = item.GetAsStorage();
                        var obj = new UldLightEmittingObject(true, this);
                        EmergencyLightEmittingObjs.Add(obj);
                        obj.Load(storage);
                    }
                    else if (item.Name.StartsWith(nameof(DataItem), StringComparison.Ordinal))
                    {
                        var storage = item.GetAsStorage();
                        // The child is loaded before it is added, so DataItemAdded sets Parent,
                        // Product and joint mode after the child's contents are read.
                        var obj = new UldDataItem(this) { Product = Product };
                        obj.Load(storage);
                        DataItems.Add(obj);
                        _useAdvancedJointMode = true;
                    }
                    else if (item.Name.Equals(nameof(Model3D), StringComparison.Ordinal))
                    {
                        var storage = item.GetAsStorage();
                        Model3D = new M3DToolBox.Impl.M3dDescr(storage);
                    }
                    else
                    {
                        // Any other entry name aborts the whole load.
                        throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {nameof(UldDataItem)}.");
                    }
                    break;
            }

            stream?.Dispose();
        }

        /// <summary>
        /// Releases the model and all child items; the child list itself keeps its entries.
        /// </summary>
        public void Dispose()
        {
            Model3D?.Dispose();
            foreach (var dataItem in DataItems)
            {
                dataItem.Dispose();
            }
        }

        ~UldDataItem()
        {
            Dispose();
        }
    }
}
