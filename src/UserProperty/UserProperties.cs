/*
 * Stores user properties by string key in a dictionary whose base class handles the binary layout.
 * This class supplies how each key and each value is read and written. Keys are ULD strings, and
 * values are UserProperty objects that load and save themselves.
 */
using System;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.Common;
using BinaryReaderExtensions = M3DToolBox.Extensions.BinaryReaderExtensions;
using BinaryWriterExtensions = M3DToolBox.Extensions.BinaryWriterExtensions;

namespace UnifiedLuminaireDataTools.Impl.UserProperty
{
    [Serializable]
    public class UserProperties : UldDictionaryBase<string, IUserProperty>, IUserProperties
    {
        public UserProperties()
        {
        }

        protected UserProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Explicit generic IDictionary indexer that forwards to the class's own indexer, so
        /// reading and writing through the interface behave the same as through the class.
        /// </summary>
        IUserProperty System.Collections.Generic.IDictionary<string,IUserProperty>.this[string key]
        {
            get => this[key];
            set => this[key] = value;
        }

        protected override IUserProperty CreateEmpty()
        {
            return new UserProperty();
        }

        protected override string ReadKey(IBinaryReader reader)
        {
            return reader.ReadUldString();
        }

        protected override void WriteKey(string key, IBinaryWriter writer)
        {
            writer.WriteUldString(key);
        }

        protected override void WriteValue(IUserProperty value, IBinaryWriter writer)
        {
            value.Save(writer);
        }

        /// <summary>
        /// Each value is built fresh and filled from the reader, matching what WriteValue writes
        /// through Save.
        /// </summary>
        protected override IUserProperty ReadValue(IBinaryReader reader)
        {
            var value = new UserProperty();
            value.Load(reader);
            return value;
        }
    }
}
