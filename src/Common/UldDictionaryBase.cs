/*
 * Dictionary that serializes itself as an Int32 entry count followed by key/value pairs.
 * Subclasses define how keys and values are read, written and created empty. Load replaces all
 * contents, and Save writes entries in the dictionary's enumeration order. The indexer is replaced
 * so that a missing key yields a stored empty value instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using M3DToolBox.Impl.System;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    [Serializable]
    public abstract class UldDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue>, IItem
    {
        protected UldDictionaryBase()
        {
            // nothing to do here, default constructor
        }

        protected UldDictionaryBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // nothing to do here, deserialization constructor
        }

        protected abstract TValue CreateEmpty();
        protected abstract TKey ReadKey(IBinaryReader reader);
        protected abstract void WriteKey(TKey key, IBinaryWriter writer);
        protected abstract void WriteValue(TValue value, IBinaryWriter writer);
        protected abstract TValue ReadValue(IBinaryReader reader);

        /// <summary>
        /// Hides Dictionary's indexer: reading an absent key inserts CreateEmpty() and returns it.
        /// </summary>
        public new TValue this[TKey key]
        {
            get
            {
                if (!TryGetValue(key, out var value))
                {
                    this[key] = value = CreateEmpty();
                }
                return value;
            }
            set
            {
                if (ContainsKey(key))
                {
                    base[key] = value;
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        public void Load(System.IO.Stream stream)
        {
            using (IBinaryReader reader = new BinaryReader(stream))
            {
                Load(reader);
            }
        }

        public void Load(IBinaryReader reader)
        {
            // Clearing first makes a load replace the contents rather than merge into them.
            // Duplicate keys in the data are not an error; the later pair overwrites the earlier
            // one through the indexer setter.
            Clear();
            // A count of zero or less reads no pairs and leaves the dictionary empty.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = ReadKey(reader);
                var value = ReadValue(reader);
                this[key] = value;
            }
        }

        public void Save(System.IO.Stream stream)
        {
            using (var memoryStream = new System.IO.MemoryStream())
            using (IBinaryWriter writer = new BinaryWriter(memoryStream))
            {
                Save(writer);
                memoryStream.CloneInto(stream);
            }
        }

        public void Save(IBinaryWriter writer)
        {
            // The count comes first so that Load knows how many pairs to read back.
            writer.Write(Count);
            foreach (var item in this)
            {
                WriteKey(item.Key, writer);
                WriteValue(item.Value, writer);
            }
        }
    }
}
