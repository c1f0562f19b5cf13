/*
 * Specializes the generic text dictionary for light emitting objects with container values. It
 * supplies how one value is read from a stream and how an empty value is created.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Common;

#endregion

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj
{
    [Serializable]
    public class LeoTexts : TextDictionaryBase<ILeoTextContainer>, ILeoTexts
    {
        #region Construction

        public LeoTexts() : base() { }

        /// <summary>
        /// Deserialization constructor for the [Serializable] pattern; it passes the serialization
        /// info straight to the base dictionary.
        /// </summary>
        protected LeoTexts(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new container for each value and lets it read its own fields, so no two entries
        /// share an instance.
        /// </summary>
        protected override ILeoTextContainer ReadValue(IBinaryReader reader)
        {
            var entry = new LeoTextContainer();
            entry.Load(reader);
            return entry;
        }

        protected override ILeoTextContainer CreateEmpty() => new LeoTextContainer();

        #endregion
    }
}
