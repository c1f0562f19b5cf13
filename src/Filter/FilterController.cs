using M3DToolBox.Abstract.CompoundFile;
using System;
using System.Collections.Generic;
using System.IO;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Filter
{
    /// <summary>
    /// The filter controller is the starting point and the contents for all filter settings.
    /// It contains all filter objects and relations to the product entity.
    /// </summary>
    public class FilterController : UldItemBase, IFilterController
    {
        /// <summary>
        /// Class id written into every saved controller storage.
        /// </summary>
        private static readonly Guid DefaultClsid
            = Guid.Parse("5DEB2215-5031-469f-ADD1-F1AE5D8BB3EA");

        private static readonly IUldVersion DefaultVersion
            = new UldVersion(ConstantValues.UldVersion_Current);

        /// <summary>
        /// Link to the product (root element).
        /// </summary>
        public IUldProduct Product { get; set; }

        /// <summary>
        /// The filter objects within the controller.
        /// </summary>
        public List<IFilter> Filters { get; } = new List<IFilter>();

        /// <summary>
        /// The filter relation objects within the controller.
        /// </summary>
        public List<IFilterRelationObject> FilterRelations { get; } = new List<IFilterRelationObject>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public FilterController()
            : base(DefaultClsid, DefaultVersion)
        {
        }

        /// <summary>
        /// Constructor with link to the root element.
        /// </summary>
        /// <param name="product">Root element link.</param>
        public FilterController(IUldProduct product)
            : this()
        {
            Product = product;
        }

        /// <summary>
        /// Saves this object to the given compound file storage.
        /// </summary>
        /// <param name="storage">Target storage.</param>
        public override void Save(ICFStorage storage)
        {
            storage.Clsid = Clsid;
            // Save always stamps the current format version, so a controller loaded from an older
            // file is written back as current. This must happen before Version.Save writes the
            // version.
            UpdateVersionTo(DefaultVersion);

            Version.Save(storage);

            // The controller's own contents go first. Then comes one child storage per filter and
            // one per relation.
            SaveContents(storage);
            SaveFilters(storage);
            SaveFilterRelations(storage);
        }

        /// <summary>
        /// Child storages are named by list position, from FilterObj0 to FilterObjN-1.
        /// GetOrAddStorage reuses a storage that already has that name, and the entries of removed
        /// filters are deleted.
        /// </summary>
        private void SaveFilters(ICFStorage rootStorage)
        {
            for (int i = 0; i < Filters.Count; ++i)
            {
                ICFStorage storage = rootStorage.GetOrAddStorage(
                    $"FilterObj{i}");
                Filters[i].Save(storage);
            }

            DeleteRemovedItems(rootStorage, "FilterObj", Filters.Count);
        }

        /// <summary>
        /// Same naming scheme as the filters, with the prefix FilterRelationObj.
        /// </summary>
        private void SaveFilterRelations(ICFStorage rootStorage)
        {
            for (int i = 0; i < FilterRelations.Count; ++i)
            {
                ICFStorage storage = rootStorage.GetOrAddStorage(
                    $"FilterRelationObj{i}");
                FilterRelations[i].Save(storage);
            }

            DeleteRemovedItems(rootStorage, "FilterRelationObj", FilterRelations.Count);
        }

        /// <summary>
        /// Loads this item from the given compound file item.
        /// </summary>
        /// <param name="baseStorage">Source storage or null.</param>
        /// <param name="item">The item or null.</param>
        /// <exception cref="UnknownStorageItemException">
        /// Throws this exception, if the storage has an unknown item type.
        /// </exception>
        protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
        {
            Stream stream = null;

            switch (item.Name)
            {
                // The version item is accepted but not read here.
                case "VersionInfo":
                    break;

                case "CONTENTS":
                    // The stream copy is released after the switch, once the contents have been
                    // read.
                    stream = item.GetAsStreamCopy();
                    LoadContents(stream);
                    break;

                default:
                {
                    // The two prefixes differ right after "Filter", so a relation item never
                    // matches this branch. The index in the name is not parsed, and filters are
                    // appended in the order the storage yields them.
                    if (item.Name != null && item.Name.StartsWith("FilterObj",
                        StringComparison.Ordinal))
                    {
                        ICFStorage storage = item.GetAsStorage();
                        IFilter filter = new Filter();
                        Filters.Add(filter);
                        filter.Load(storage);
                    }
                    else if (item.Name != null && item.Name.StartsWith("FilterRelationObj",
                            StringComparison.Ordinal))
                    {
                        ICFStorage storage = item.GetAsStorage();
                        // Each relation gets a back link to this controller.
                        IFilterRelationObject obj = new FilterRelationObject(this);
                        FilterRelations.Add(obj);
                        obj.Load(storage);
                    }
                    else
                    {
                        // Any other name, including a null name, stops the load.
                        throw new UnknownStorageItemException(
                            $"'{item.Name}' is an unknown item for FilterController.");
                    }
                    break;
                }
            }

            stream?.Dispose();
        }

        /// <summary>
        /// The lists are emptied before loading, so a reload replaces the old entries instead of
        /// appending to them.
        /// </summary>
        protected override void PrepareLoad(ICFStorage storage)
        {
            base.PrepareLoad(storage);
            Filters.Clear();
            FilterRelations.Clear();
        }
    }

}
