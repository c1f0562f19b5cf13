/*
 * Models a filter item stored as a compound-file storage: a CONTENTS stream with the base data, an
 * integer Id, the spectrum name, a spectrum block and the texts, plus one sub-item per picture.
 * Loading runs PrepareLoad, which empties Texts and Pictures, then LoadItem once per storage item.
 * Save stamps the class id, then writes the held version, the contents and the pictures. The three
 * spectrum properties all read and write one private container, so they persist together as a
 * single block.
 */
namespace UnifiedLuminaireDataTools.Impl.Filter
{
    using System;
    using System.Collections.Generic;
    using M3DToolBox.Abstract.CompoundFile;
    using M3DToolBox.Abstract.System;
    using M3DToolBox.Extensions;
    using UnifiedLuminaireDataTools.Abstract;
    using UnifiedLuminaireDataTools.Abstract.Common;
    using UnifiedLuminaireDataTools.Abstract.Exceptions;
    using UnifiedLuminaireDataTools.Abstract.Filter;
    using UnifiedLuminaireDataTools.Abstract.Picture;
    using UnifiedLuminaireDataTools.Abstract.Spectrum;
    using UnifiedLuminaireDataTools.Extensions;
    using UnifiedLuminaireDataTools.Impl.Common;
    using UnifiedLuminaireDataTools.Impl.Spectrum;

    public class Filter : UldItemBase, IFilter
    {
        private static readonly Guid DefaultClsid = Guid.Parse("996A384B-DE27-43f8-B6A2-BFF7699086E0");
        private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_Current);

        /// <summary>
        /// Built once and never replaced. Setters change its parts, and Load and Save stream it
        /// whole between SpectrumName and Texts.
        /// </summary>
        private readonly ISpectrumContainer _spectrumContainer = KnownSpectrumContainer.CreateOneSpectrum();

        public Filter() : base(DefaultClsid, DefaultVersion)
        {
        }

        #region IFilter Members

        public int Id { get; set; }
        public string SpectrumName { get; set; } = string.Empty;

        /// <summary>
        /// Neither LoadContents nor SaveContents in this class touches DataSource, so it is not
        /// part of the CONTENTS layout.
        /// </summary>
        public SpectrumDataSource? DataSource { get; set; }

        public ISpectrumData SpectrumData
        {
            get => _spectrumContainer.Data;
            set => _spectrumContainer.Data = value;
        }

        public SpectrumType SpectrumType
        {
            get => _spectrumContainer.Type;
            set => _spectrumContainer.Type = value;
        }

        public double SpectrumColorTemperature
        {
            get => _spectrumContainer.ColorTemperature;
            set => _spectrumContainer.ColorTemperature = value;
        }

        public IFilterTexts Texts { get; } = new FilterTexts();

        #endregion

        #region IUldItem Members

        public List<IUldPicture> Pictures { get; } = new List<IUldPicture>();

        #endregion

        /// <summary>
        /// Reads in exactly the order SaveContents writes: base data, Id as Int32, SpectrumName,
        /// spectrum block, texts. A null string comes back as empty.
        /// </summary>
        protected override void LoadContents(IBinaryReader reader)
        {
            base.LoadContents(reader);
            Id = reader.ReadInt32();
            SpectrumName = reader.ReadUldString() ?? string.Empty;
            _spectrumContainer.Load(reader);
            Texts.Load(reader);
        }

        protected override void SaveContents(IBinaryWriter writer)
        {
            base.SaveContents(writer);
            writer.Write(Id);
            writer.WriteUldString(SpectrumName);
            _spectrumContainer.Save(writer);
            Texts.Save(writer);
        }

        /// <summary>
        /// Saves the item to the specified storage.
        /// </summary>
        /// <param name="storage">The storage.</param>
        public override void Save(ICFStorage storage)
        {
            // Unlike UldLampData.Save, this writes the version as it stands, without raising it
            // first.
            storage.Clsid = Clsid;

            Version.Save(storage);

            // Save contents.
            SaveContents(storage);

            // Save pictures
            SavePictureItems(storage, Pictures);
        }

        /// <summary>
        /// Loads an additional storage item.
        /// </summary>
        protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
        {
            switch (item.Name)
            {
                case "VersionInfo":
                    break;

                case "CONTENTS":
                    var stream = item.GetAsStreamCopy();
                    LoadContents(stream);
                    stream.Dispose();
                    break;

                default:
                    // Ordinal prefix match: any name starting with "Picture" becomes a picture,
                    // added in the order the items arrive. A null or unmatched name ends the load
                    // with an exception.
                    if (item.Name != null && item.Name.StartsWith("Picture", StringComparison.Ordinal))
                    {
                        var pic = LoadPictureItem(item);
                        Pictures.Add(pic);
                    }
                    else
                    {
                        throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for Filter.");
                    }

                    break;
            }
        }

        /// <summary>
        /// Clearing here makes a reload replace the texts and pictures rather than append to them.
        /// Id and the spectrum are simply overwritten by LoadContents.
        /// </summary>
        protected override void PrepareLoad(ICFStorage storage)
        {
            base.PrepareLoad(storage);

            Texts.Clear();
            Pictures.Clear();
        }
    }
}
