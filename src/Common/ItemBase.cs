/*
 * Base classes for items serialized with binary readers and writers. Subclasses implement the
 * reader and writer overloads, and these stream overloads wrap a stream in a reader or writer and
 * delegate to them. ItemExtendedBase adds a second, separately stored extended block that is
 * handled the same way.
 */
using System.IO;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using M3DToolBox.Impl.System;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    public abstract class ItemBase : IItem
    {
        public abstract void Load(IBinaryReader reader);
        public abstract void Save(IBinaryWriter writer);

        public void Load(Stream stream)
        {
            using (IBinaryReader reader = new M3DToolBox.Impl.System.BinaryReader(stream))
            {
                Load(reader);
            }
        }

        public void Save(Stream stream)
        {
            // Output goes into a MemoryStream first, and the buffer is handed to CloneInto for the
            // target stream only after Save(writer) has returned.
            using (MemoryStream memoryStream = new MemoryStream())
            using (IBinaryWriter writer = new M3DToolBox.Impl.System.BinaryWriter(memoryStream))
            {
                Save(writer);
                memoryStream.CloneInto(stream);
            }
        }
    }

    public abstract class ItemExtendedBase : ItemBase, IItemExtended
    {
        public abstract void LoadExtended(IBinaryReader reader);
        public abstract void SaveExtended(IBinaryWriter writer);

        public void LoadExtended(Stream stream)
        {
            using (IBinaryReader reader = new M3DToolBox.Impl.System.BinaryReader(stream))
            {
                LoadExtended(reader);
            }
        }

        public void SaveExtended(Stream stream)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            using (IBinaryWriter writer = new M3DToolBox.Impl.System.BinaryWriter(memoryStream))
            {
                SaveExtended(writer);
                memoryStream.CloneInto(stream);
            }
        }
    }
}
