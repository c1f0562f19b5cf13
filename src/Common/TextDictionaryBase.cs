/*
 * Dictionary of item containers keyed by int, with keys stored on disk as 16-bit values. Lookups
 * can fall back to other keys, and the indexer creates an empty container on a miss, so reads
 * through it always return a value.
 */
using System;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    [Serializable]
    public abstract class TextDictionaryBase<TContainer> : UldDictionaryBase<int, TContainer>, ITextContainer<TContainer>
        where TContainer : IItem
    {
        protected TextDictionaryBase()
        {
            // default constructor
        }

        protected TextDictionaryBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // default deserialization constructor
        }

        protected override int ReadKey(IBinaryReader reader)
        {
            return reader.ReadInt16();
        }

        protected override void WriteKey(int key, IBinaryWriter writer)
        {
            writer.Write((short) key);
        }

        protected override void WriteValue(TContainer value, IBinaryWriter writer)
        {
            value.Save(writer);
        }

        /// <summary>
        /// Tries the requested key, then key 0, then key 2057. It returns false only when all three
        /// are absent, and the out value then comes from the last lookup.
        /// </summary>
        public bool TryGetContainerOrFallback(int key, out TContainer container)
        {
            if (TryGetValue(key, out container))
            {
                return true;
            }
            if (TryGetValue(0, out container))
            {
                return true;
            }
            return TryGetValue(2057, out container);
        }

        public new TContainer this[int key]
        {
            get
            {
                if (TryGetValue(key, out var container))
                {
                    return container;
                }

                // A missing key gets a new container from CreateEmpty, stored through the setter,
                // so later reads return the same instance.
                this[key] = container = CreateEmpty();
                return container;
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
    }
}
