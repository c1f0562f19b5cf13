/*
 * Adds a second, extended pass to the dictionary's stored form. Loading reads an Int32 count,
 * then, for each entry, a key through ReadKey and the value's extended fields through
 * ReadExtendedValue. Saving writes Count, then the pairs in enumeration order through WriteKey and
 * WriteExtendedValue. The stream overloads only wrap a reader or writer around the stream.
 */
using System;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using M3DToolBox.Impl.System;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    /// <summary>
    /// The extended pass is a block of its own: an Int32 count, then key and extended value pairs.
    /// </summary>
    [Serializable]
    public abstract class UldDictionaryExtendedBase<TKey, TValue> : UldDictionaryBase<TKey, TValue>, IItemExtended
    {
        protected UldDictionaryExtendedBase()
        {
        }

        protected UldDictionaryExtendedBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected abstract TValue CreateNewExtendedValue(IBinaryReader reader);
        protected abstract void ReadExtendedValue(TValue container, IBinaryReader reader);
        protected abstract void WriteExtendedValue(TValue container, IBinaryWriter writer);

        public void LoadExtended(System.IO.Stream stream)
        {
            // Disposing this reader leaves the caller's stream open.
            using (IBinaryReader reader = new BinaryReader(stream))
            {
                LoadExtended(reader);
            }
        }

        /// <summary>
        /// Fills the values of keys already loaded. A key not yet present gets a new value, which
        /// is filled the same way.
        /// </summary>
        public void LoadExtended(IBinaryReader reader)
        {
            // A count of zero or less runs no iteration and leaves the dictionary as it is.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = ReadKey(reader);
                if (!TryGetValue(key, out var value))
                {
                    // The subclass gets the reader, so any bytes it reads here come before the
                    // fields that ReadExtendedValue reads.
                    value = CreateNewExtendedValue(reader);
                    this[key] = value;
                }

                ReadExtendedValue(value, reader);
            }
        }

        public void SaveExtended(System.IO.Stream stream)
        {
            using (var memoryStream = new System.IO.MemoryStream())
            using (IBinaryWriter writer = new BinaryWriter(memoryStream))
            {
                SaveExtended(writer);
                // CloneInto writes from position 0 and then truncates, so a target that held a
                // longer block before ends up with exactly these bytes.
                memoryStream.CloneInto(stream);
            }
        }

        public void SaveExtended(IBinaryWriter writer)
        {
            writer.Write(Count);
            foreach (var item in this)
            {
                WriteKey(item.Key, writer);
                WriteExtendedValue(item.Value, writer);
            }
        }
    }
}
