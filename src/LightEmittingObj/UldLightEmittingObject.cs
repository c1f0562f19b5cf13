/*
 * Models one light emitting part of a luminaire and persists it into a compound file storage:
 * geometry, orientation limits, lamps, maintenance data, texts and power values. Save writes the
 * class id and version, then a contents stream, then one LampData storage per lamp, then the
 * photometric object. On loading, PrepareLoad clears the lamp lists and LoadItem handles each
 * storage item by its name. LoadContents reads the contents fields in the order SaveContents
 * writes them, stopping at each version threshold, so older files leave later fields unchanged.
 * Adding a lamp or setting the photometric object links it back to this object.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.LampData;

#endregion

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj
{
    /// <summary>
    /// Representation of a light emitting object.
    /// </summary>
    public class UldLightEmittingObject : UldItemBase, IUldLightEmittingObject
    {
        #region Construction

        public UldLightEmittingObject(bool isEmergency) : base(DefaultClsid, DefaultVersion)
        {
            IsEmergency = isEmergency;
            // The list runs LampAdded on every add, so each lamp's LightEmittingObj points here
            // whether it was added by loading or by a caller.
            LampDatas = new ListWithCallbacks<IUldLampData>(LampAdded);
        }

        public UldLightEmittingObject(bool isEmergency, IUldDataItem dataItem) : this(isEmergency)
        {
            Parent = dataItem;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Save writes this class id onto the storage.
        /// </summary>
        private static readonly Guid DefaultClsid = Guid.Parse("1CB11147-62C6-11D4-A254-0060086E6D73");

        private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_Current);

        private IUldPhotometricObject _photometricObject;

        /// <summary>
        /// A property, not a field: each get builds a new delegate. The constructor reads it once,
        /// when it creates the lamp list.
        /// </summary>
        private ListWithCallbacks<IUldLampData>.AddDelegate LampAdded => lamp => { lamp.LightEmittingObj = this; };

        public IUldDataItem Parent { get; set; }

        public bool IsEmergency { get; internal set; }

        /// <summary>
        /// Explicit interface implementation, so callers using the interface can set the flag while
        /// the public setter stays internal.
        /// </summary>
        bool IUldLightEmittingObject.IsEmergency { get => IsEmergency; set => IsEmergency = value; }

        public Vector3D Size { get; set; } = new Vector3D(0, 0, 0);

        public Vector3D Rotation { get; set; } = new Vector3D(0, 0, 0);

        public Vector3D Position { get; set; } = new Vector3D(0, 0, 0);

        /// <summary>
        /// New objects start at 100. Every file version overwrites it, because it is read before
        /// the first version check.
        /// </summary>
        public double DimValue { get; set; } = 100;

        public IList<IUldLampData> LampDatas { get; }

        public string Name { get; set; } = string.Empty;

        public IUldPhotometricObject PhotometricObject
        {
            get => _photometricObject;

            // The back reference is set only for a non-null value; assigning null just clears the
            // field.
            set
            {
                _photometricObject = value;

                if (_photometricObject is not null)
                    _photometricObject.UldLightEmittingObject = this;
            }
        }

        public LumDistType DistType { get; set; }

        public double LvkRotation { get; set; }

        public double RotDist { get; set; }

        public double RotMax { get; set; }

        public double RotMin { get; set; }

        public double TiltDist { get; set; }

        public double TiltMax { get; set; }

        public double TiltMin { get; set; }

        public LightEmittingPartShape Shape2D { get; set; }

        /// <summary>
        /// Computed on each access and never stored. SaveContents writes None in its place.
        /// </summary>
        public MissingValues MissingValues => GetMissingValues();

        public double HeightC0 { get; set; }

        public double HeightC90 { get; set; }

        public double HeightC180 { get; set; }

        public double HeightC270 { get; set; }

        public List<ILampSelectionData> LampSelectionDatas { get; } = new();

        /// <summary>
        /// These defaults stay in effect for files older than version 1.4, which do not contain the
        /// two values.
        /// </summary>
        public bool LampCanOverridePhotometry { get; set; } = true;

        public LampUpdate LampUpdate { get; set; } = LampUpdate.Replace;

        public ILeoMaintenanceFactors MaintenanceFactors { get; set; } = new LeoMaintenanceFactors();

        public MaintenanceLuminaireType MaintenanceType { get; set; }

        public ILeoTexts Texts { get; } = new LeoTexts();

        public double ParasiticPower { get; set; }

        public double StandbyPower { get; set; }

        public double ChargingPower { get; set; }

        public int Id { get; set; }

        public bool IsAbsolutePhotometry { get; set; }

        /// <summary>
        /// Checks run in order: no parent gives DataItem, and no product gives Product. The five
        /// listed creator flags give None without checking anything. Any other flag collects every
        /// gap found. Example: Size.X is 0, the parent size is non-zero and there is one lamp with
        /// TotalFlux 0, which gives SizeLeo | Flux.
        /// </summary>
        private MissingValues GetMissingValues()
        {
            if (Parent is null)
                return MissingValues.DataItem;

            if (Parent.Product is null)
                return MissingValues.Product;

            switch (Parent.Product.CreatorFlag)
            {
                case UldCreatorFlag.ForExtremelyHighQuality:
                case UldCreatorFlag.ForHighQuality:
                case UldCreatorFlag.ForGeneral:
                case UldCreatorFlag.WithWarnings:
                case UldCreatorFlag.UsingReflectance:
                    return MissingValues.None;

                default:
                {
                    var missingValues = MissingValues.None;

                    if (MathFunctions.ApproxZero(Size.X) || MathFunctions.ApproxZero(Size.Y))
                        missingValues |= MissingValues.SizeLeo;

                    if (MathFunctions.ApproxZero(Parent?.Size?.X) || MathFunctions.ApproxZero(Parent?.Size?.Y))
                        missingValues |= MissingValues.SizeGeometry;

                    // Flux is tested only when at least one lamp exists, and only on the first
                    // lamp.
                    if (LampDatas.Count == 0)
                        missingValues |= MissingValues.Lamp;
                    else if (LampDatas[0].TotalFlux == 0)
                        missingValues |= MissingValues.Flux;

                    return missingValues;
                }
            }
        }

        /// <summary>
        /// The steps run in a fixed order: class id, then version, then contents, then lamps, then
        /// photometric object.
        /// </summary>
        public override void Save(ICFStorage storage)
        {
            storage.Clsid = Clsid;

            // SaveContents always writes every field of the newest layout, so the version is
            // raised first. The stored version then matches the fields that follow.
            UpdateVersionTo(DefaultVersion);

            Version.Save(storage);

            SaveContents(storage);

            SaveLampDatas(storage);

            SavePhotometricObject(storage, PhotometricObject);
        }

        private void SaveLampDatas(ICFStorage rootStorage)
        {
            // Storages are named LampData0 to LampDataN-1 in list order. Loading accepts any name
            // with the LampData prefix and appends lamps in the order the items arrive, so the
            // entries of removed lamps are deleted.
            for (var i = 0; i < LampDatas.Count; ++i)
            {
                var lampStorage = rootStorage.GetOrAddStorage($"LampData{i}");
                LampDatas[i].Save(lampStorage);
            }

            DeleteRemovedItems(rootStorage, "LampData", LampDatas.Count);
        }

        /// <summary>
        /// Writes every field unconditionally, in the order LoadContents reads them. Any new field
        /// must go at the end of both methods, with a version check in LoadContents.
        /// </summary>
        protected override void SaveContents(IBinaryWriter writer)
        {
            base.SaveContents(writer);

            writer.WriteEnum(DistType);
            writer.Write(LvkRotation);
            writer.Write(RotDist);
            writer.Write(RotMax);
            writer.Write(RotMin);

            writer.Write(TiltDist);
            writer.Write(TiltMax);
            writer.Write(TiltMin);

            writer.WriteEnum(Shape2D);

            writer.Write(Size);
            writer.Write(Rotation);
            writer.Write(Position);
            writer.Write(DimValue);

            writer.WriteUldString(Name);

            // A fixed placeholder keeps the stream layout. LoadContents reads this value and
            // discards it.
            writer.WriteEnum(MissingValues.None);

            writer.Write(HeightC0);
            writer.Write(HeightC90);
            writer.Write(HeightC180);
            writer.Write(HeightC270);

            Texts.Save(writer);
            MaintenanceFactors.Save(writer);
            SaveMaintenanceLuminaireType(writer);

            writer.Write(ParasiticPower);
            SaveLampSelectionData(writer);
            // The bool is written as a 32-bit integer, and LoadContents treats any non-zero value
            // as true.
            writer.Write(LampCanOverridePhotometry ? 1 : 0);
            writer.WriteEnum(LampUpdate);
            writer.Write(StandbyPower);
            writer.Write(ChargingPower);

            writer.Write(Id);

            // Written as a single byte, unlike LampCanOverridePhotometry above.
            writer.Write((byte)(IsAbsolutePhotometry ? 1 : 0));
        }

        /// <summary>
        /// Dispatches on the item name. VersionInfo is skipped here, CONTENTS is read from a stream
        /// copy and PhotometricObj goes through the setter, which sets its back reference. Any
        /// other name throws unless it starts with LampData.
        /// </summary>
        protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
        {
            Stream stream = null;

            switch (item.Name)
            {
                case "VersionInfo":
                    break;

                case "CONTENTS":
                    stream = item.GetAsStreamCopy();
                    LoadContents(stream);
                    break;

                case "PhotometricObj":
                    PhotometricObject = LoadPhotometricObject(item);
                    break;

                default:
                {
                    // The prefix test is ordinal, so "LampData7" and "LampDataX" both load as
                    // lamps. Lamps are appended in the order the items arrive.
                    if (item.Name != null && item.Name.StartsWith("LampData", StringComparison.Ordinal))
                    {
                        var lampStorage = item.GetAsStorage();
                        var lampItem = new UldLampData(this);
                        // The lamp is added before it loads, so the list callback has already set
                        // its back reference while Load runs.
                        LampDatas.Add(lampItem);

                        lampItem.Load(lampStorage);
                    }
                    else
                        throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for UldLightEmittingObject.");
                    break;
                }
            }

            // Only the CONTENTS branch assigns the stream, so this disposes that copy and is a
            // no-op for every other item.
            stream?.Dispose();
        }

        /// <summary>
        /// Loading only appends to these lists. Clearing them first keeps a reload of the same
        /// object from adding to the previous lamps.
        /// </summary>
        protected override void PrepareLoad(ICFStorage storage)
        {
            base.PrepareLoad(storage);

            LampDatas.Clear();
            LampSelectionDatas.Clear();
        }

        protected override void LoadContents(IBinaryReader reader)
        {
            base.LoadContents(reader);

            DistType = reader.ReadEnum<LumDistType>();
            LvkRotation = reader.ReadDouble();
            RotDist = reader.ReadDouble();
            RotMax = reader.ReadDouble();
            RotMin = reader.ReadDouble();

            TiltDist = reader.ReadDouble();
            TiltMax = reader.ReadDouble();
            TiltMin = reader.ReadDouble();

            Shape2D = reader.ReadEnum<LightEmittingPartShape>();

            Size = reader.ReadVector3D();
            Rotation = reader.ReadVector3D();
            Position = reader.ReadVector3D();
            DimValue = reader.ReadDouble();

            Name = reader.ReadUldString() ?? string.Empty;

            // The stored value is discarded, because MissingValues is recomputed from the current
            // state on each access.
            reader.ReadEnum<MissingValues>();

            // Each check returns at a format boundary. Example: a version 1.2 file reads up to the
            // maintenance factors and returns, so MaintenanceType, ParasiticPower, the lamp
            // selections and later fields keep their prior values.
            if (Version.IsLower(ConstantValues.UldVersion_1_1))
                return;

            HeightC0 = reader.ReadDouble();
            HeightC90 = reader.ReadDouble();
            HeightC180 = reader.ReadDouble();
            HeightC270 = reader.ReadDouble();

            if (Version.IsLower(ConstantValues.UldVersion_1_2))
                return;

            Texts.Load(reader);
            MaintenanceFactors.Load(reader);

            if (Version.IsLower(ConstantValues.UldVersion_1_3))
                return;

            MaintenanceType = LoadMaintenanceLuminaireType(reader);
            ParasiticPower = reader.ReadDouble();
            LoadLampSelectionData(reader);

            if (Version.IsLower(ConstantValues.UldVersion_1_4))
                return;

            LampCanOverridePhotometry = reader.ReadInt32() != 0;
            LampUpdate = reader.ReadEnum<LampUpdate>();

            if (Version.IsLower(ConstantValues.UldVersion_1_5))
                return;

            StandbyPower = reader.ReadDouble();
            ChargingPower = reader.ReadDouble();

            // When a file has no standby or charging power but has a parasitic power, that value
            // becomes the standby power. Example: parasitic 0.5, standby 0, charging 0 gives
            // StandbyPower 0.5.
            if (MathFunctions.ApproxZero(StandbyPower) && MathFunctions.ApproxZero(ChargingPower) && !MathFunctions.ApproxZero(ParasiticPower))
                StandbyPower = ParasiticPower;

            // Files older than 1.10 store no id and get -1.
            if (Version.IsLower(ConstantValues.UldVersion_1_10))
            {
                Id = -1;
                return;
            }

            Id = reader.ReadInt32();

            if (Version.IsLower(ConstantValues.UldVersion_1_13))
                return;

            IsAbsolutePhotometry = reader.ReadByte() != 0;
        }

        /// <summary>
        /// Maps 0 to 7 to the enum. Any other integer becomes Undefined, including the -1 that
        /// SaveMaintenanceLuminaireType writes for Undefined.
        /// </summary>
        private static MaintenanceLuminaireType LoadMaintenanceLuminaireType(IBinaryReader reader)
        {
            var value = reader.ReadInt32();

            return value switch
            {
                0 => MaintenanceLuminaireType.ManufacturerDefined,
                1 => MaintenanceLuminaireType.BareBatten,
                2 => MaintenanceLuminaireType.OpenTopHousing,
                3 => MaintenanceLuminaireType.ClosedTopHousing,
                4 => MaintenanceLuminaireType.EnclosedIP2X,
                5 => MaintenanceLuminaireType.DustProofIP5X,
                6 => MaintenanceLuminaireType.IndirectUplight,
                7 => MaintenanceLuminaireType.Undefined,
                _ => MaintenanceLuminaireType.Undefined,
            };
        }

        /// <summary>
        /// Undefined is written as -1 and loads back as Undefined through the default arm. An enum
        /// value not listed here is written as 0 and loads back as ManufacturerDefined.
        /// </summary>
        private void SaveMaintenanceLuminaireType(IBinaryWriter writer)
        {
            switch (MaintenanceType)
            {
                case MaintenanceLuminaireType.Undefined:
                    writer.Write(-1);
                    break;

                case MaintenanceLuminaireType.ManufacturerDefined:
                    writer.Write(0);
                    break;

                case MaintenanceLuminaireType.BareBatten:
                    writer.Write(1);
                    break;

                case MaintenanceLuminaireType.OpenTopHousing:
                    writer.Write(2);
                    break;

                case MaintenanceLuminaireType.ClosedTopHousing:
                    writer.Write(3);
                    break;

                case MaintenanceLuminaireType.EnclosedIP2X:
                    writer.Write(4);
                    break;

                case MaintenanceLuminaireType.DustProofIP5X:
                    writer.Write(5);
                    break;

                case MaintenanceLuminaireType.IndirectUplight:
                    writer.Write(6);
                    break;

                default:
                    writer.Write(0);
                    break;
            }
        }

        private void LoadLampSelectionData(IBinaryReader reader)
        {
            // A count of zero or less adds nothing. Entries are appended to whatever the list
            // already holds.
            var count = reader.ReadInt32();

            for (var i = 0; i < count; ++i)
            {
                var entry = new LampSelectionData();
                entry.Load(reader);
                LampSelectionDatas.Add(entry);
            }
        }

        private void SaveLampSelectionData(IBinaryWriter writer)
        {
            // The count comes first, then each entry in list order, which is the layout
            // LoadLampSelectionData reads.
            writer.Write(LampSelectionDatas.Count);

            foreach (var lampSelectionData in LampSelectionDatas)
                lampSelectionData.Save(writer);
        }

        #endregion
    }
}
