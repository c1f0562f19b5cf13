using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Impl.Photometry;
using UnifiedLuminaireDataTools.Impl.Picture;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    /// <summary>
    /// Base of every stored item: a storage with a "VersionInfo" stream, a "CONTENTS" stream and
    /// the item's own entries. The version is read before the entries, so LoadContents can gate its
    /// fields on it.
    /// </summary>
    public abstract class UldItemBase : ContainerBase
    {
        /// <summary>
        /// The default version is shared by all instances of a class, so the item holds its own
        /// copy, which loading and UpdateVersionTo change.
        /// </summary>
        protected UldItemBase(Guid clsid, IUldVersion defaultVersion)
        {
            Clsid = clsid;
            Version = new UldVersion(new Version(defaultVersion.Major, defaultVersion.Minor));
        }

        public Guid Clsid { get; }

        public IUldVersion Version { get; }

        public void UpdateVersionTo(IUldVersion version)
        {
            Version.Major = version.Major;
            Version.Minor = version.Minor;
        }

        protected override void PrepareLoad(ICFStorage storage)
        {
            base.PrepareLoad(storage);
            Version.Load(storage);
        }

        /// <summary>
        /// The base stores nothing; every override calls it first.
        /// </summary>
        protected override void LoadContents(IBinaryReader reader)
        {
        }

        protected virtual void SaveContents(IBinaryWriter writer)
        {
        }

        protected void SaveContents(ICFStorage storage)
        {
            using (var memoryStream = new MemoryStream())
            using (IBinaryWriter writer = new M3DToolBox.Impl.System.BinaryWriter(memoryStream))
            using (var stream = storage.GetOrAddStream("CONTENTS"))
            {
                SaveContents(writer);
                memoryStream.CloneInto(stream);
            }
        }

        /// <summary>
        /// Pictures are stored as "Picture0" to "PictureN-1" in list order.
        /// </summary>
        protected static void SavePictureItems(ICFStorage storage, IList<IUldPicture> pictures)
        {
            for (var i = 0; i < pictures.Count; i++)
            {
                pictures[i].Save(storage.GetOrAddStorage("Picture" + i));
            }

            DeleteRemovedItems(storage, "Picture", pictures.Count);
        }

        /// <summary>
        /// Deletes the entries with the prefix other than prefix0 to prefixN-1, which a loaded file
        /// still holds for items that were removed since.
        /// </summary>
        protected static void DeleteRemovedItems(ICFStorage storage, string prefix, int count)
        {
            storage.VisitEntriesSafe(item =>
            {
                if (item.Name.StartsWith(prefix, StringComparison.Ordinal) &&
                    !Enumerable.Range(0, count).Any(i => item.Name == prefix + i))
                {
                    storage.DeleteSafely(item.Name);
                }
            }, false);
        }

        protected static IUldPicture LoadPictureItem(ICFItem item)
        {
            var picture = new UldPicture();
            picture.Load(item.GetAsStorage());
            return picture;
        }

        protected static void SavePhotometricObject(ICFStorage storage, IUldPhotometricObject photometricObject)
        {
            if (photometricObject == null)
            {
                storage.DeleteSafely("PhotometricObj");
                return;
            }

            photometricObject.Save(storage.GetOrAddStorage("PhotometricObj"));
        }

        protected static IUldPhotometricObject LoadPhotometricObject(ICFItem item)
        {
            var photometricObject = new UldPhotometricObject();
            photometricObject.Load(item.GetAsStorage());
            return photometricObject;
        }
    }
}
