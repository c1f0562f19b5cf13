/*
 * Base for objects stored as compound-file storages. Load runs PrepareLoad, passes each storage
 * entry to the subclass's LoadItem, then runs FinishLoad, so subclasses reset their state first
 * and fix it up afterwards. The Stream overload of LoadContents wraps a stream in a binary reader
 * and delegates to the abstract reader overload.
 */
using System.IO;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.System;
using M3DToolBox.Impl.System;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    public abstract class ContainerBase : IContainer
    {
        public abstract void Save(ICFStorage storage);
        protected abstract void LoadItem(ICFStorage baseStorage, ICFItem item);
        protected abstract void LoadContents(IBinaryReader reader);

        public void Load(ICFStorage storage)
        {
            PrepareLoad(storage);
            storage.VisitEntriesSafe(obj => LoadItem(storage, obj), false);
            FinishLoad();
        }

        protected virtual void PrepareLoad(ICFStorage storage)
        {
            // nothing to do here in base class
        }

        protected virtual void FinishLoad()
        {
            // nothing to do here in base class
        }

        protected void LoadContents(Stream stream)
        {
            using (IBinaryReader reader = new M3DToolBox.Impl.System.BinaryReader(stream))
            {
                LoadContents(reader);
            }
        }
    }
}
