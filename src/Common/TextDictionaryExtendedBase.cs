/*
 * Extended-item counterpart of TextDictionaryBase. It uses the same 16-bit key format, fallback
 * lookup and create-on-miss indexer, and adds WriteExtendedValue, which saves each container's
 * extended block.
 */
using System;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    [Serializable]
    public abstract class TextDictionaryExtendedBase<TContainer> :
        UldDictionaryExtendedBase<int, TContainer>, ITextContainerExtended<TContainer>
        where TContainer : IItemExtended
    {
        protected TextDictionaryExtendedBase() { }

        protected TextDictionaryExtendedBase(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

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
        /// Writes only the container's extended data; WriteValue covers the regular part.
        /// </summary>
        protected override void WriteExtendedValue(TContainer container, IBinaryWriter writer)
        {
            container.SaveExtended(writer);
        }

        /// <summary>
        /// The lookup order is the given key, then 0, then 2057, and the first hit wins. For
        /// example, a key of 5 with only key 0 present returns the key-0 container.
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

                // On a miss a new CreateEmpty container is added, so reading through the indexer
                // can change Count.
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
