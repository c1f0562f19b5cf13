using System;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Filter
{
    /// <summary>
    /// Implementation of a Filter Texts collection.
    /// </summary>
    [Serializable]
    public class FilterTexts : TextDictionaryBase<IFilterTextContainer>, IFilterTexts
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FilterTexts()
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected FilterTexts(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Creates an empty text container.
        /// </summary>
        /// <returns>New instance or null.</returns>
        protected override IFilterTextContainer CreateEmpty()
        {
            // Always returns a new container with all three strings empty.
            return new FilterTextContainer();
        }

        /// <summary>
        /// Reads the value from the reader.
        /// </summary>
        /// <param name="reader">Source reader.</param>
        /// <returns>New text container.</returns>
        protected override IFilterTextContainer ReadValue(IBinaryReader reader)
        {
            // Each entry is read as one FilterTextContainer, made of three strings in the order
            // its Load defines.
            var value = new FilterTextContainer();
            value.Load(reader);
            return value;
        }
    }
}
