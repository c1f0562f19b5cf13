using System;
using System.Collections.Generic;
using System.IO;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Filter
{
    /// <summary>
    /// Filter relation object. Assigns filters to objects.
    /// </summary>
    public class FilterRelationObject : UldItemBase, IFilterRelationObject
    {
        /// <summary>
        /// Class id written with each relation storage.
        /// </summary>
        private static readonly Guid DefaultClsid
            = Guid.Parse("2BDD7C17-AD1B-4cdf-9284-7F81830EB736");

        private static readonly IUldVersion DefaultVersion
            = new UldVersion(ConstantValues.UldVersion_Current);

        /// <summary>
        /// Link to the filter controller.
        /// </summary>
        public IFilterController Controller { get; set; }

        /// <summary>
        /// The object ID.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The LEO ID.
        /// </summary>
        public int LeoId { get; set; }

        /// <summary>
        /// The list of assigned filter IDs.
        /// </summary>
        public List<int> FilterIds { get; } = new List<int>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public FilterRelationObject()
            : base(DefaultClsid, DefaultVersion)
        {
        }

        /// <summary>
        /// Constructor with link to the filter controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public FilterRelationObject(IFilterController controller)
            : this()
        {
            Controller = controller;
        }

        /// <summary>
        /// Loads the dynamic part of the item for a specific version.
        /// </summary>
        /// <param name="reader">binary source reader.</param>
        protected override void LoadContents(IBinaryReader reader)
        {
            // After the base part the layout is Id, LeoId, then a count and that many 32-bit
            // filter ids. Two ids take 4 + 4 + 4 + 2 * 4 = 20 bytes.
            base.LoadContents(reader);

            Id = reader.ReadInt32();
            LeoId = reader.ReadInt32();
            // A count of zero or less reads no ids.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                // Ids are appended, so PrepareLoad must clear the list first.
                FilterIds.Add(reader.ReadInt32());
            }
        }

        /// <summary>
        /// Saves the dynamic part of the item for a specific version version.
        /// </summary>
        /// <param name="writer">binary target writer.</param>
        protected override void SaveContents(IBinaryWriter writer)
        {
            base.SaveContents(writer);

            writer.Write(Id);
            writer.Write(LeoId);
            // The count comes before the ids so LoadContents knows how many to read. The order
            // here must match LoadContents.
            writer.Write(FilterIds.Count);
            foreach (int filterId in FilterIds)
            {
                writer.Write(filterId);
            }
        }

        /// <summary>
        /// Saves the item cannonically.
        /// </summary>
        /// <param name="storage">Compound file storage.</param>
        public override void Save(ICFStorage storage)
        {
            // The version is written as it is held. Unlike the controller, it is not raised to the
            // current one first.
            storage.Clsid = Clsid;

            Version.Save(storage);
            SaveContents(storage);
        }

        /// <summary>
        /// Loads the item from a canonical storage.
        /// </summary>
        /// <param name="baseStorage">Compund file storage.</param>
        /// <param name="item">Container item.</param>
        protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
        {
            Stream stream = null;

            switch (item.Name)
            {
                // Accepted but not read here.
                case "VersionInfo":
                    break;

                case "CONTENTS":
                    stream = item.GetAsStreamCopy();
                    LoadContents(stream);
                    break;

                // A relation storage holds no child storages, so any other item stops the load.
                default:
                    throw new UnknownStorageItemException(
                        $"'{item.Name}' is an unknown item for FilterRelationObject.");
            }

            stream?.Dispose();
        }

        protected override void PrepareLoad(ICFStorage storage)
        {
            base.PrepareLoad(storage);
            // Cleared so a reload does not append to the earlier ids.
            FilterIds.Clear();
        }
    }
}
