/*
 * Holds the data of one lamp, stored as a compound-file storage with a CONTENTS stream, optional
 * Picture items and an optional PhotometricObj item. The CONTENTS layout grew in version blocks.
 * LoadContents reads the blocks in order and stops before the first block newer than the stored
 * version, while SaveContents always writes every block through 1.5 and Save raises the version to
 * match. After the items are read, FinishLoad supplies a black-body spectrum whenever none was
 * loaded. PrepareLoad here empties Texts and Pictures, and other properties are left for
 * LoadContents to overwrite.
 */
namespace UnifiedLuminaireDataTools.Impl.LampData
{
    using System;
    using System.Collections.Generic;
    using M3DToolBox.Abstract.CompoundFile;
    using M3DToolBox.Abstract.System;
    using M3DToolBox.Extensions;
    using UnifiedLuminaireDataTools.Abstract;
    using UnifiedLuminaireDataTools.Abstract.Common;
    using UnifiedLuminaireDataTools.Abstract.Exceptions;
    using UnifiedLuminaireDataTools.Abstract.LampData;
    using UnifiedLuminaireDataTools.Abstract.Picture;
    using UnifiedLuminaireDataTools.Extensions;
    using UnifiedLuminaireDataTools.Impl.Common;
    using UnifiedLuminaireDataTools.Impl.MathTypes;
    using UnifiedLuminaireDataTools.Impl.Spectrum;

    public class UldLampData : UldItemBase, IUldLampData
    {
        #region Private Members

        private static readonly Guid DefaultClsid = Guid.Parse("1CB1114B-62C6-11D4-A254-0060086E6D73");
        /// <summary>
        /// Version 1.5 matches the last block SaveContents writes. Save passes it to
        /// UpdateVersionTo so that the stored version and the layout agree.
        /// </summary>
        private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_1_5);

        #endregion

        #region  Construction

        public UldLampData() : base(DefaultClsid, DefaultVersion)
        {}

        /// <summary>
        /// The associated light emitting object is held only in memory; neither SaveContents nor
        /// LoadContents touches it.
        /// </summary>
        public UldLampData(Abstract.LightEmittingObj.IUldLightEmittingObject leo) : this() => LightEmittingObj = leo;

        #endregion

        #region IUldLampData Members

        /// <summary>
        /// Stored as an Int32 of 1 or 0; on load any nonzero value counts as true.
        /// </summary>
        public bool Dimmable { get; set; }

        public int ColorIndex { get; set; }

        public double TotalLoad { get; set; }

        public double LampLoad { get; set; }

        /// <summary>
        /// CorrectionFactor, EmergencyBallastLumenFactor, LampAdaptionFactor and BallastLumenFactor
        /// all start at 1.0 on a new instance.
        /// </summary>
        public double CorrectionFactor { get; set; } = 1.0;

        public double TotalFlux { get; set; }

        public int NoLamps { get; set; }

        public ILampDataTexts Texts { get; } = new LampDataTexts();

        public ILampMaintenanceFactors MaintenanceFactors { get; set; } = new LampMaintenanceFactors();

        public double LifeTime { get; set; }

        public string Manufacturer { get; set; } = string.Empty;

        public string LampType { get; set; } = string.Empty;

        public LampDesignationType DesignationType { get; set; }

        public string Socket { get; set; } = string.Empty;

        public string ControlGear { get; set; } = string.Empty;

        public double Voltage { get; set; }

        public double EmergencyBallastLumenFactor { get; set; } = 1.0;

        public MaintenanceLampType MaintenanceType { get; set; }


        public double BeamAngle { get; set; }

        /// <summary>
        /// White by default. LoadContents fills this instance in place through Color.Load rather
        /// than replacing it.
        /// </summary>
        public Abstract.MathTypes.IRgbColor Color { get; set; } = new RgbColor(0xFFFFFF);

        public int ColorTemperature { get; set; }

        public double Diameter { get; set; }

        public double Length { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public string EuropeanArticleNo { get; set; } = string.Empty;

        public double GrossPrice { get; set; }

        public string Currency { get; set; } = string.Empty;

        public double LampAdaptionFactor { get; set; } = 1.0;

        public EvaluationPowerType EvaluationPower { get; set; }

        public DateTime TimeStamp { get; set; } = ConstantValues.DefaultLampTimestamp;

        public LampDataSource DataSource { get; set; }

        public int ArticleId { get; set; }

        /// <summary>
        /// LoadSpectrumData fills this instance in place. FinishLoad replaces it with a generated
        /// spectrum when it has no wavelengths.
        /// </summary>
        public Abstract.Spectrum.ISpectrumData SpectrumData { get; set; } = new SpectrumData();

        /// <summary>
        /// Read only for version 1.4 and later. An older file leaves whatever value the object
        /// already had, which is 1.0 on a new instance.
        /// </summary>
        public double BallastLumenFactor { get; set; } = 1.0;


        public string SpectrumName { get; set; } = string.Empty;

        #endregion

        #region IUldItem Members

        public List<IUldPicture> Pictures { get; } = new List<IUldPicture>();

        /// <summary>
        /// Set only when a PhotometricObj item is present. Nothing in this class resets it, so a
        /// reload without that item keeps the previous object.
        /// </summary>
        public Abstract.Photometry.IUldPhotometricObject PhotometricObject { get; set; }

        #endregion

        #region UldLampData Members

        /// <summary>
        /// Gets or sets the <see cref="IUldLightEmittingObject"/> that this data is associated with.
        /// </summary>
        /// <value>
        /// The associated <see cref="IUldLightEmittingObject"/>.
        /// </value>
        public Abstract.LightEmittingObj.IUldLightEmittingObject LightEmittingObj { get; set; }

        #endregion

        public override void Save(ICFStorage storage)
        {
            storage.Clsid = Clsid;
            // Raising the version before Version.Save matters because SaveContents writes every
            // block through 1.5. LoadContents skips blocks newer than the stored version, so a
            // lower stored number would leave the later fields unread.
            UpdateVersionTo(DefaultVersion);

            Version.Save(storage);

            // Save contents.
            SaveContents(storage);

            // Save pictures
            SavePictureItems(storage, Pictures);

            // Save photometric object
            SavePhotometricObject(storage, PhotometricObject);
        }

        /// <summary>
        /// Must mirror LoadContents field for field. A new field belongs at the end in a new
        /// version block, with the matching load check and DefaultVersion raised together.
        /// </summary>
        protected override void SaveContents(IBinaryWriter writer)
        {
            base.SaveContents(writer);

            writer.Write(Dimmable ? 1 : 0);

            writer.Write(ColorIndex);

            writer.Write(TotalLoad);
            writer.Write(LampLoad);
            writer.Write(CorrectionFactor);
            writer.Write(TotalFlux);
            writer.Write(NoLamps);

            // Texts
            Texts.Save(writer);

            // Since version 1.1
            MaintenanceFactors.Save(writer);
            writer.Write(LifeTime);

            // Since version 1.2
            writer.WriteUldString(Manufacturer);
            writer.WriteUldString(LampType);
            writer.WriteEnum(DesignationType);
            writer.WriteUldString(Socket);
            writer.WriteUldString(ControlGear);
            writer.Write(Voltage);
            writer.Write(EmergencyBallastLumenFactor);
            // Written through an explicit number table rather than the enum value; see
            // SaveMaintenanceLampType.
            SaveMaintenanceLampType(writer, MaintenanceType);

            // Since version 1.3
            writer.Write(BeamAngle);
            // Color and the spectrum save themselves, so their byte layout must stay in step with
            // Color.Load and LoadSpectrumData.
            Color.Save(writer);
            writer.Write(ColorTemperature);
            writer.Write(Diameter);
            writer.Write(Length);
            writer.Write(Width);
            writer.Write(Height);
            writer.WriteUldString(EuropeanArticleNo);
            writer.Write(GrossPrice);
            writer.WriteUldString(Currency);
            writer.Write(LampAdaptionFactor);
            writer.WriteEnum(EvaluationPower);
            writer.WriteTimeStamp(TimeStamp);
            writer.WriteEnum(DataSource);
            writer.Write(ArticleId);
            SaveSpectrumData(writer);
            // The extended texts close the 1.3 block, matching Texts.LoadExtended right after
            // LoadSpectrumData.
            Texts.SaveExtended(writer);

            // Since version 1.4
            writer.Write(BallastLumenFactor);

            // Since version 1.5
            writer.WriteUldString(SpectrumName);
        }

        /// <summary>
        /// Called once per storage item. VersionInfo needs nothing here, and CONTENTS is parsed
        /// from a stream copy. Names beginning with "Picture" (ordinal) add pictures in arrival
        /// order, and the exact name PhotometricObj sets the photometric object. Any other name,
        /// including null, throws.
        /// </summary>
        protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
        {
            switch (item.Name)
            {
                case "VersionInfo":
                    return;

                case "CONTENTS":
                    var stream = item.GetAsStreamCopy();
                    LoadContents(stream);
                    stream.Dispose();
                    return;

                default:
                    {
                        if (item.Name != null && item.Name.StartsWith("Picture", StringComparison.Ordinal))
                        {
                            Pictures.Add(LoadPictureItem(item));
                            return;
                        }

                        if (item.Name == "PhotometricObj")
                        {
                            PhotometricObject = LoadPhotometricObject(item);
                            return;
                        }

                        throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for UldLampData.");
                    }
            }
        }

        /// <summary>
        /// Each version check stops before the next block. Example: a file stored as 1.2 reads the
        /// core fields, the texts, the maintenance factors, LifeTime and the 1.2 block, then
        /// returns at the 1.3 check. BeamAngle, Color, the spectrum, the extended texts,
        /// BallastLumenFactor and SpectrumName then keep their previous values.
        /// </summary>
        protected override void LoadContents(IBinaryReader reader)
        {
            base.LoadContents(reader);

            Dimmable = reader.ReadInt32() != 0;
            ColorIndex = reader.ReadInt32();
            TotalLoad = reader.ReadDouble();
            LampLoad = reader.ReadDouble();
            CorrectionFactor = reader.ReadDouble();
            TotalFlux = reader.ReadDouble();
            NoLamps = reader.ReadInt32();

            Texts.Load(reader);

            // Since version 1.1
            if (Version.IsLower(ConstantValues.UldVersion_1_1))
            {
                return;
            }

            MaintenanceFactors.Load(reader);
            LifeTime = reader.ReadDouble();

            // Since version 1.2
            if (Version.IsLower(ConstantValues.UldVersion_1_2))
            {
                return;
            }

            Manufacturer = reader.ReadUldString() ?? string.Empty;
            LampType = reader.ReadUldString() ?? string.Empty;
            // Enums use ReadEnum and WriteEnum, except MaintenanceType, which is mapped by hand
            // below.
            DesignationType = reader.ReadEnum<LampDesignationType>();
            Socket = reader.ReadUldString() ?? string.Empty;
            ControlGear = reader.ReadUldString() ?? string.Empty;
            Voltage = reader.ReadDouble();
            EmergencyBallastLumenFactor = reader.ReadDouble();
            MaintenanceType = LoadMaintenanceLampType(reader);

            // Since version 1.3
            if (Version.IsLower(ConstantValues.UldVersion_1_3))
            {
                return;
            }

            BeamAngle = reader.ReadDouble();
            Color.Load(reader);
            ColorTemperature = reader.ReadInt32();
            Diameter = reader.ReadDouble();
            Length = reader.ReadDouble();
            Width = reader.ReadDouble();
            Height = reader.ReadDouble();
            EuropeanArticleNo = reader.ReadUldString() ?? string.Empty;
            GrossPrice = reader.ReadDouble();
            Currency = reader.ReadUldString() ?? string.Empty;
            LampAdaptionFactor = reader.ReadDouble();
            EvaluationPower = reader.ReadEnum<EvaluationPowerType>();
            TimeStamp = reader.ReadTimeStamp();
            DataSource = reader.ReadEnum<LampDataSource>();
            ArticleId = reader.ReadInt32();
            LoadSpectrumData(reader);
            Texts.LoadExtended(reader);

            // Since version 1.4
            if (Version.IsLower(ConstantValues.UldVersion_1_4))
            {
                return;
            }

            BallastLumenFactor = reader.ReadDouble();

            // Since version 1.5
            if (Version.IsLower(ConstantValues.UldVersion_1_5))
            {
                return;
            }

            SpectrumName = reader.ReadUldString() ?? string.Empty;
        }

        /// <summary>
        /// Runs after all items are read. A spectrum with at least one wavelength is kept as
        /// loaded. Otherwise a black-body spectrum is generated from ColorTemperature, and both
        /// SpectrumName and the Color of every text entry become that temperature with a K suffix.
        /// </summary>
        protected override void FinishLoad()
        {
            base.FinishLoad();

            // For compatibility, ensure that the spectrum is never empty.
            if (SpectrumData.WaveLengths.Length > 0)
            {
                return;
            }

            // First ensure that the color temperature is valid.
            if (ColorTemperature < 1000
                || ColorTemperature > 30000)
            {
                ColorTemperature = 3000;
            }

            SpectrumData = SpectrumGenerator.CreateBlackBodySpectrum(ColorTemperature).Data;
            // Example: a ColorTemperature of 4000 gives the name "4000K", which overwrites any
            // loaded SpectrumName and text colors.
            string newSpectrumName = ColorTemperature + "K";
            SpectrumName = newSpectrumName;
            foreach (var text in Texts)
            {
                text.Value.Color = newSpectrumName;
            }
        }

        #region Maintenance type stuff.

        /// <summary>
        /// Maps stored integers 0 to 6 one to one onto the named types; 7 and every other value
        /// become Undefined. SaveMaintenanceLampType writes -1 for Undefined, so a stored 7 becomes
        /// -1 after one save and still reads back as Undefined.
        /// </summary>
        private static MaintenanceLampType LoadMaintenanceLampType(IBinaryReader reader)
        {
            int value = reader.ReadInt32();

            switch (value)
            {
                case 0:
                    return MaintenanceLampType.ManufacturerDefined;
                case 1:
                    return MaintenanceLampType.Incandescent;
                case 2:
                    return MaintenanceLampType.FluorescentTriPhosphorLowLossBallast;
                case 3:
                    return MaintenanceLampType.FluorescentHaloPhosphate;
                case 4:
                    return MaintenanceLampType.Mercury;
                case 5:
                    return MaintenanceLampType.MetalHalide;
                case 6:
                    return MaintenanceLampType.HighPressureSodium;
                case 7:
                    return MaintenanceLampType.Undefined;
                default:
                    return MaintenanceLampType.Undefined;
            }
        }

        /// <summary>
        /// Inverse of LoadMaintenanceLampType for the seven named types. Undefined and any other
        /// value are written as -1.
        /// </summary>
        private static void SaveMaintenanceLampType(IBinaryWriter writer, MaintenanceLampType type)
        {
            switch (type)
            {
                case MaintenanceLampType.ManufacturerDefined:
                    writer.Write(0);
                    break;
                case MaintenanceLampType.Incandescent:
                    writer.Write(1);
                    break;
                case MaintenanceLampType.FluorescentTriPhosphorLowLossBallast:
                    writer.Write(2);
                    break;
                case MaintenanceLampType.FluorescentHaloPhosphate:
                    writer.Write(3);
                    break;
                case MaintenanceLampType.Mercury:
                    writer.Write(4);
                    break;
                case MaintenanceLampType.MetalHalide:
                    writer.Write(5);
                    break;
                case MaintenanceLampType.HighPressureSodium:
                    writer.Write(6);
                    break;
                default:
                    writer.Write(-1);
                    break;
            }
        }

        #endregion

        #region Spectrum stuff

        /// <summary>
        /// Wavelengths come before intensities, the same order SaveSpectrumData writes. Both load
        /// into the current SpectrumData instance.
        /// </summary>
        private void LoadSpectrumData(IBinaryReader reader)
        {
            SpectrumData.LoadWaveLengths(reader);
            SpectrumData.LoadIntensities(reader);
        }

        private void SaveSpectrumData(IBinaryWriter writer)
        {
            // Since version 1.3
            SpectrumData.SaveWaveLengths(writer);
            SpectrumData.SaveIntensities(writer);
        }

        #endregion

        /// <summary>
        /// This override clears only Texts and Pictures, so a second load into the same object does
        /// not duplicate them. Scalar properties, the spectrum and PhotometricObject keep their
        /// values until the load overwrites them.
        /// </summary>
        protected override void PrepareLoad(ICFStorage storage)
        {
            base.PrepareLoad(storage);

            Texts.Clear();
            Pictures.Clear();
        }
    }
}
