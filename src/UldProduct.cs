/*
 * Represents a whole luminaire product stored as a compound file and maps its named entries onto
 * properties, texts, pictures, data items, a filter controller and a checksum. Raw file bytes are
 * copied into one reusable memory buffer and a compound file is opened on it. Each root entry is
 * then handled in LoadItem, where CONTENTS is decoded field by field and version checks decide how
 * many extension blocks follow. Saving writes every entry back into the same open compound file,
 * or into a new in-memory one when nothing was loaded, and returns a shrunk copy of the bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.System;
using M3DToolBox.CompoundFile;
using M3DToolBox.Extensions;
using M3DToolBox.Impl.System;
using OpenMcdf;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.Filter;
using UnifiedLuminaireDataTools.Impl.Mountings;
using UnifiedLuminaireDataTools.Impl.UserProperty;
using BinaryReaderExtensions = UnifiedLuminaireDataTools.Extensions.BinaryReaderExtensions;
using BinaryWriterExtensions = M3DToolBox.Extensions.BinaryWriterExtensions;
using CompoundFileExtensions = M3DToolBox.Extensions.CompoundFileExtensions;

namespace UnifiedLuminaireDataTools.Impl
{
    public sealed class UldProduct : UldItemBase, IUldProduct
    {
        /// <summary>
        /// Class ID passed to the base constructor and written to the root storage on every save.
        /// </summary>
        private static readonly Guid DefaultClsid = Guid.Parse("1CB11142-62C6-11D4-A254-0060086E6D73");

        /// <summary>
        /// Version passed to the base constructor and to UpdateVersionTo before each save.
        /// </summary>
        private static readonly Abstract.Common.IUldVersion DefaultVersion =
            new UldVersion(ConstantValues.UldVersion_1_18);

        public int ArticleId { get; set; }
        public int Country { get; set; }
        public double GrossPrice { get; set; }
        public UldReferencePlanes ReferencePlane { get; set; } = UldReferencePlanes.Ceiling;
        public UldMountingTypes MountingType { get; set; } = UldMountingTypes.SurfaceMounted;
        public DateTime TimeStamp { get; set; } = ConstantValues.DefaultProductTimestamp;

        //Type of Luminaire. If it is an interior luminaire, exterior luminaire or a combination of both
        public LuminaireTypes Types { get; set; } = LuminaireTypes.Interior | LuminaireTypes.Exterior;
        public string Manufacturer { get; set; } = string.Empty;
        public int Language { get; set; } = 2057; //2057=en_gb
        public UldCreatorFlag CreatorFlag { get; set; }
        public IProductTexts Texts { get; } = new ProductTexts();
        public IMountingParameters DefaultMountingParams { get; } = new MountingParameters();
        public bool UseAdvancedJointMode { get; set; }

        public bool SavePictures { get; set; } = true;
        public string Currency { get; set; } = string.Empty;
        public bool RotLdcBy90Degrees { get; set; }
        public bool HandledRotLdcBy90Degrees { get; set; }

        /// <summary>
        /// Backs the Checksum property and is read from and written to the "Checksum" stream.
        /// CalculateChecksum computes a value on its own and does not store it here.
        /// </summary>
        private readonly ChecksumContainer _checksumContainer = new ChecksumContainer();

        public uint Checksum
        {
            get => _checksumContainer.Value;
            set => _checksumContainer.Value = value;
        }

        public IUserProperties UserProperties { get; } = new UserProperties();


        /// <summary>
        /// Global ID to be set for the LDC. Not used with this utility but to be used when external database tools are used.
        /// </summary>
        public string GlobalId { get; set; } = string.Empty;

        public List<IUldPicture> Pictures { get; } = new List<IUldPicture>();

        /// <summary>
        /// List whose add callback runs DataItemAdded, so each item gets its product link whether
        /// LoadItem adds it or a caller does.
        /// </summary>
        public IList<IUldDataItem> DataItems { get; }

        public IFilterController FilterController { get; set; }

        public string FileName { get; set; } = string.Empty;

        /// <summary>
        /// Single buffer holding the file bytes. It is reused across loads and is the target of
        /// commits and saves, so its contents change with every LoadFile and SaveToArray.
        /// </summary>
        private readonly MemoryStream _memoryStream = new MemoryStream();

        public UldProduct() : base(DefaultClsid, DefaultVersion)
        {
            DataItems = new ListWithCallbacks<IUldDataItem>(DataItemAdded, null, null, null, null);
        }

        /// <summary>
        /// Runs for each item added to DataItems. An item that has nested data items, or has its
        /// own advanced joint flag set, switches the whole product into advanced joint mode. The
        /// flag is only raised here, never cleared.
        /// </summary>
        private void DataItemAdded(IUldDataItem dt)
        {
            dt.Product = this;
            if (dt.DataItems.Count > 0 || dt.UseAdvancedJointMode)
            {
                UseAdvancedJointMode = true;
            }
        }

        /// <summary>
        /// Resets all loaded state so entries from a previous file do not pile up. Data items are
        /// disposed before the list is cleared, because clearing alone does not dispose them.
        /// </summary>
        protected override void PrepareLoad(ICFStorage storage)
        {
            base.PrepareLoad(storage);
            Texts.Clear();
            DefaultMountingParams.Clear();
            foreach (var dataItem in DataItems)
            {
                dataItem.Dispose();
            }

            DataItems.Clear();
            UserProperties.Clear();
            Pictures.Clear();
            FilterController = null;
        }

        /// <summary>
        /// After every entry is read, a true product-level joint flag, whether it came from
        /// CONTENTS or was raised by DataItemAdded, is pushed to every data item. When the flag is
        /// false, the items keep their own settings.
        /// </summary>
        protected override void FinishLoad()
        {
            base.FinishLoad();
            if (!UseAdvancedJointMode) return;
            foreach (var dataItem in DataItems)
            {
                dataItem.UseAdvancedJointMode = true;
            }
        }

        /// <summary>
        /// Dispatches one root entry by name. VersionInfo and TLibAttr are skipped here. Picture
        /// and DataItem entries are matched by prefix, for example "DataItem3". Any other name
        /// throws, so a file with an extra entry fails to load.
        /// </summary>
        protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
        {
            // Only the Checksum and CONTENTS cases open a stream copy, which is disposed after the
            // switch; in every other case it stays null.
            Stream? stream = null;
            switch (item.Name)
            {
                case "VersionInfo":
                    break;
                case "Checksum":
                    stream = item.GetAsStreamCopy();
                    _checksumContainer.Load(stream);
                    break;
                case "CONTENTS":
                    stream = item.GetAsStreamCopy();
                    LoadContents(stream);
                    break;
                case "TLibAttr":
                    break;
                case "FilterController":
                    var fStorage = item.GetAsStorage();
                    FilterController = new FilterController(this);
                    FilterController.Load(fStorage);
                    break;
                default:
                    if (item.Name != null && item.Name.StartsWith("Picture", StringComparison.Ordinal))
                    {
                        var pic = LoadPictureItem(item);
                        Pictures.Add(pic);
                        break;
                    }

                    if (item.Name != null && item.Name.StartsWith("DataItem", StringComparison.Ordinal))
                    {
                        var storage = item.GetAsStorage();
                        var dataItem = new UldDataItem(this);
                        dataItem.Load(storage);
                        DataItems.Add(dataItem);
                        break;
                    }

                    throw new Abstract.Exceptions.UnknownStorageItemException("'" + item.Name +
                                                                              "' is an unknown item for UldProduct.");
            }

            stream?.Dispose();
        }

        /// <summary>
        /// Writes every entry into the given storage in a fixed order. The checksum written is
        /// whatever the Checksum property holds; it is not recalculated here.
        /// </summary>
        public override void Save(ICFStorage storage)
        {
            storage.Clsid = Clsid;
            UpdateVersionTo(DefaultVersion);
            Version.Save(storage);
            SaveContents(storage);
            SavePictureItems(storage, Pictures);
            SaveDataItems(storage);
            SaveFilterController(storage);

            _checksumContainer.Save(storage);
        }

        private void SaveFilterController(ICFStorage rootStorage)
        {
            // When there is no controller, a FilterController storage left over from a loaded file
            // is removed, so the next load does not read it back.
            if (FilterController == null)
            {
                rootStorage.DeleteSafely("FilterController");
                return;
            }

            var storage = rootStorage.GetOrAddStorage("FilterController");
            FilterController.Save(storage);
        }

        private void SaveDataItems(ICFStorage rootStorage)
        {
            // Items are named DataItem0 to DataItemN-1 by list position, and the loader finds them
            // again by that prefix, so the entries of removed items are deleted.
            for (var i = 0; i < DataItems.Count; i++)
            {
                var storage = rootStorage.GetOrAddStorage("DataItem" + i);
                DataItems[i].Save(storage);
            }

            DeleteRemovedItems(rootStorage, "DataItem", DataItems.Count);
        }

        /// <summary>
        /// Reads CONTENTS in version layers: the base fields always, then the 1.5, 1.10 and 1.18
        /// blocks only when Version reaches each one. A 1.10 file, for example, stops after the
        /// 1.10 block and leaves GlobalId untouched.
        /// </summary>
        protected override void LoadContents(IBinaryReader reader)
        {
            base.LoadContents(reader);
            LoadBaseContents(reader);

            if (Version.IsLower(ConstantValues.UldVersion_1_5)) return; //Missing in ASC
            LoadUldExtensions1_5(reader);

            if (Version.IsLower(ConstantValues.UldVersion_1_10)) return; //Missing in Photometric Tool
            LoadUldExtensions1_10(reader);

            if (Version.IsLower(ConstantValues.UldVersion_1_18)) return;
            LoadUldExtensions1_18(reader);
        }

        /// <summary>
        /// Field order must match the first part of SaveContents exactly, because the stream
        /// carries no field tags.
        /// </summary>
        private void LoadBaseContents(IBinaryReader reader)
        {
            ReferencePlane = reader.ReadEnum<UldReferencePlanes>();
            MountingType = reader.ReadEnum<UldMountingTypes>();
            TimeStamp = reader.ReadTimeStamp();
            ArticleId = reader.ReadInt32();
            Types = reader.ReadEnum<LuminaireTypes>();
            Manufacturer = reader.ReadUldString();
            Language = reader.ReadInt32();
            Country = reader.ReadInt32();
            SavePictures = reader.ReadInt32() > 0;
            // A nonzero packing byte announces a length-prefixed block after the texts, whose
            // bytes are read and discarded. With packing 1 and a length of 16, sixteen bytes are
            // skipped. Save always writes zero here, so this block is never written back.
            var packing = reader.ReadByte();
            DefaultMountingParams.Load(reader);
            CreatorFlag = reader.ReadEnum<UldCreatorFlag>();
            Texts.Load(reader);
            if (packing != 0)
            {
                var bytes = reader.ReadInt32();
                reader.ReadBytes(bytes);
            }
        }

        private void LoadUldExtensions1_5(IBinaryReader reader)
        {
            GrossPrice = reader.ReadDouble();
            Currency = reader.ReadUldString() ?? string.Empty;

            DefaultMountingParams.LoadExtended(reader);
            UserProperties.Load(reader);
            Texts.LoadExtended(reader);
        }

        /// <summary>
        /// The two rotation flags are optional and each is read only when bytes remain. A 1.10
        /// stream that ends after the joint byte leaves both flags unchanged.
        /// </summary>
        private void LoadUldExtensions1_10(IBinaryReader reader)
        {
            UseAdvancedJointMode = reader.ReadByte() != 0;
            if (!BinaryReaderExtensions.DoesStreamHaveMoreBytesToRead(reader)) return;

            RotLdcBy90Degrees = reader.ReadInt32() != 0;
            if (BinaryReaderExtensions.DoesStreamHaveMoreBytesToRead(reader))
            {
                HandledRotLdcBy90Degrees = reader.ReadInt32() != 0;
            }
        }

        private void LoadUldExtensions1_18(IBinaryReader reader)
        {
            GlobalId = reader.ReadUldString() ?? string.Empty;
        }

        /// <summary>
        /// Mirrors LoadContents, except that the 1.5 and 1.10 blocks, including both rotation
        /// flags, are written unconditionally. Only GlobalId depends on Version.
        /// </summary>
        protected override void SaveContents(IBinaryWriter writer)
        {
            base.SaveContents(writer);

            writer.WriteEnum(ReferencePlane);
            writer.WriteEnum(MountingType);
            writer.WriteTimeStamp(TimeStamp);
            writer.Write(ArticleId);
            writer.WriteEnum(Types);
            writer.WriteUldString(Manufacturer);
            writer.Write(Language);
            writer.Write(Country);
            writer.Write(SavePictures ? 1 : 0);
            writer.Write((byte)0); //Unknown value, can be uint
            DefaultMountingParams.Save(writer);
            writer.WriteEnum(CreatorFlag);
            Texts.Save(writer);

            // Extensions
            writer.Write(GrossPrice);
            writer.WriteUldString(Currency);
            DefaultMountingParams.SaveExtended(writer);
            UserProperties.Save(writer);
            Texts.SaveExtended(writer);
            writer.Write((byte) (UseAdvancedJointMode ? 1 : 0));

            writer.Write(RotLdcBy90Degrees ? 1 : 0);
            writer.Write(HandledRotLdcBy90Degrees ? 1 : 0);

            if (Version.IsLower(ConstantValues.UldVersion_1_18)) return;
            writer.WriteUldString(GlobalId);
        }

        /// <summary>
        /// Computes a CRC-32 over exactly the bytes SaveContents produces. It covers the CONTENTS
        /// fields but not pictures, data items or the filter controller. The result is returned but
        /// not stored, so it must be assigned to Checksum to be saved.
        /// </summary>
        public uint CalculateChecksum()
        {
            using (var ms = new MemoryStream())
            {
                using (var writer = new M3DToolBox.Impl.System.BinaryWriter(ms))
                {
                    SaveContents(writer);
                    return Crc32.CreateCrc32(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Derives a reference plane from MountingType alone and ignores ReferencePlane.
        /// WallRecessed gives Wall, TableStanding gives WorkingPlane, and any type not listed gives
        /// None.
        /// </summary>
        public UldReferencePlanes GetReferencePlaneFromMountingType()
        {
            UldReferencePlanes res;
            switch (MountingType)
            {
                case UldMountingTypes.SurfaceMounted:
                case UldMountingTypes.Recessed:
                case UldMountingTypes.Pendant:
                case UldMountingTypes.CableSpanned:
                case UldMountingTypes.FloodLight:
                    res = UldReferencePlanes.Ceiling;
                    break;

                case UldMountingTypes.PylonAnnexe:
                case UldMountingTypes.PylonTop:
                    res = UldReferencePlanes.Pylon;
                    break;

                case UldMountingTypes.Standing:
                case UldMountingTypes.Floorrecessed:
                    res = UldReferencePlanes.Floor;
                    break;

                case UldMountingTypes.WallMounted:
                case UldMountingTypes.WallRecessed:
                    res = UldReferencePlanes.Wall;
                    break;

                case UldMountingTypes.TableStanding:
                    res = UldReferencePlanes.WorkingPlane;
                    break;

                default:
                    res = UldReferencePlanes.None;
                    break;
            }

            return res;
        }

        /// <summary>
        /// Records the path in FileName before reading; the byte-array overload leaves FileName
        /// unchanged.
        /// </summary>
        public void LoadFile(string fileName)
        {
            FileName = fileName;
            var data = System.IO.File.ReadAllBytes(FileName);
            LoadBytesIntoStream(data);
            LoadFile();
        }


        public void LoadFile(byte[] data)
        {
            LoadBytesIntoStream(data);
            LoadFile();
        }

        private void LoadBytesIntoStream(byte[] data)
        {
            // The length is set to zero first so that bytes from a longer earlier file do not
            // remain after the new data.
            _memoryStream.SetLength(0);
            _memoryStream.Position = 0;
            _memoryStream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// True when the open compound file was opened on _memoryStream, so Commit writes into that
        /// buffer. False when Save built a fresh file in memory.
        /// </summary>
        private bool _commitAllowed;

        private M3DToolBox.Abstract.CompoundFile.ICompoundFile? _compoundFile;

        /// <summary>
        /// Every load opens a new compound file in update mode on the refilled buffer, which is why
        /// commit is allowed afterwards. The earlier file, opened on the old bytes or built in memory
        /// by a save, is disposed.
        /// </summary>
        private void LoadFile()
        {
            _compoundFile?.Dispose();
            _compoundFile = new M3DToolBox.CompoundFile.CompoundFile(_memoryStream,
                CFSUpdateMode.Update,
                CFSConfiguration.SectorRecycle | CFSConfiguration.EraseFreeSectors);
            _commitAllowed = true;

            Load(_compoundFile.RootStorage);
        }

        /// <summary>
        /// A loaded file is committed into its own buffer. A new file has no tie to the buffer, so
        /// it is written into the emptied buffer instead. A copy of the buffer is then shrunk to drop
        /// free sectors, so the open file keeps the layout it commits into.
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
                _memoryStream.SetLength(0);
                _memoryStream.Position = 0;
                _compoundFile?.Save(_memoryStream);
            }

            using var shrunk = new MemoryStream();
            _memoryStream.WriteTo(shrunk);
            OpenMcdf.CompoundFile.ShrinkCompoundFile(shrunk);

            return shrunk.ToArray();
        }

        public void SaveFile(string fileName)
        {
            FileName = fileName;
            var data = SaveToArray();
            System.IO.File.WriteAllBytes(fileName, data);
        }

        private static readonly string[] KnownProductItems = {"CONTENTS", "VersionInfo", "DataItem"};

        /// <summary>
        /// Requires every known prefix to match at least one entry name. Entries CONTENTS,
        /// VersionInfo and DataItem0 pass; a file without any DataItem entry fails.
        /// </summary>
        private static bool AreItemsCorrect(string[] items)
        {
            return KnownProductItems.All(i => items.Any(item => item.StartsWith(i, StringComparison.Ordinal)));
        }

        public bool IsFileReadable(string fileName)
        {
            return UnifiedLuminaireDataTools.Extensions.CompoundFileHelpers.IsFileReadable(fileName, AreItemsCorrect);
        }

        public bool IsFileReadable(byte[] data)
        {
            return UnifiedLuminaireDataTools.Extensions.CompoundFileHelpers.IsFileReadable(data, AreItemsCorrect);
        }

        /// <summary>
        /// Reuses the loaded compound file when there is one. Otherwise a new version 3 file is
        /// created once and kept, so later saves reuse it and still take the non-commit path.
        /// </summary>
        private void Save()
        {
            var storage = _compoundFile?.RootStorage;
            if (storage == null)
            {
                _compoundFile = new M3DToolBox.CompoundFile.CompoundFile(CFSVersion.Ver_3,
                    CFSConfiguration.SectorRecycle | CFSConfiguration.EraseFreeSectors);
                storage = _compoundFile.RootStorage;
                _commitAllowed = false;
            }

            Save(storage);
        }

        /// <summary>
        /// Disposes the owned data items, the compound file and the buffer; the finalizer calls
        /// this method too.
        /// </summary>
        public void Dispose()
        {
            foreach (var dataItem in DataItems)
            {
                dataItem.Dispose();
            }

            _compoundFile?.Dispose();
            _memoryStream.Dispose();
        }

        ~UldProduct()
        {
            Dispose();
        }
    }
}
