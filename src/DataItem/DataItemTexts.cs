using System;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    /// <summary>
    /// Implementation of a Data Item Texts collection.
    /// </summary>
    [Serializable]
    public class DataItemTexts : TextDictionaryExtendedBase<IDataItemTextContainer>, IDataItemTexts
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataItemTexts()
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected DataItemTexts(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Creates an empty text container.
        /// </summary>
        /// <returns>New instance or null.</returns>
        protected override IDataItemTextContainer CreateEmpty()
        {
            // Always a new container with all five strings empty.
            return new DataItemTextContainer();
        }

        /// <summary>
        /// Reads the value from the reader.
        /// </summary>
        /// <param name="reader">Source reader.</param>
        /// <returns>New text container.</returns>
        protected override IDataItemTextContainer ReadValue(IBinaryReader reader)
        {
            // Reads only the three base strings. OrderNo and TenderText stay empty until
            // ReadExtendedValue fills them.
            var value = new DataItemTextContainer();
            value.Load(reader);
            return value;
        }

        /// <summary>
        /// Creates the extended value.
        /// </summary>
        /// <param name="reader">Source reader.</param>
        /// <returns>class instance.</returns>
        protected override IDataItemTextContainer CreateNewExtendedValue(IBinaryReader reader)
        {
            // The reader is not used here, since only ReadExtendedValue reads from it. The new
            // container therefore starts with all fields empty.
            return CreateEmpty();
        }

        /// <summary>
        /// Reads the extended value.
        /// </summary>
        /// <param name="container">Container to fill.</param>
        /// <param name="reader">Source reader.</param>
        protected override void ReadExtendedValue(IDataItemTextContainer container, IBinaryReader reader)
        {
            // Fills only OrderNo and TenderText of the given container, reading two strings.
            container.LoadExtended(reader);
        }
    }
}
