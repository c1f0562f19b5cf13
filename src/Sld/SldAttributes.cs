/*
 * Keeps SLD attributes as a string-to-string dictionary and fills in the hooks UldDictionaryBase
 * uses to turn keys and values into binary form. Keys and values both go through the Uld string
 * writer and reader, so each pair is stored as two strings in key, value order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Sld;

[Serializable]
public class SldAttributes : UldDictionaryBase<string, string>, ISldAttributes
{
    public SldAttributes()
    {
    }

    protected SldAttributes(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// The explicit IDictionary indexer forwards to the class indexer, so both ways of access read
    /// and write the same store.
    /// </summary>
    string IDictionary<string, string>.this[string key]
    {
        get => this[key];
        set => this[key] = value;
    }

    protected override string CreateEmpty()
    {
        return string.Empty;
    }

    protected override string ReadKey(IBinaryReader reader)
    {
        return reader.ReadUldString();
    }

    protected override void WriteKey(string key, IBinaryWriter writer)
    {
        writer.WriteUldString(key);
    }

    protected override void WriteValue(string value, IBinaryWriter writer)
    {
        writer.WriteUldString(value);
    }

    protected override string ReadValue(IBinaryReader reader)
    {
        return reader.ReadUldString();
    }
}
