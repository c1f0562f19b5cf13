/*
 * Holds the product's 32-bit checksum as one stored value and moves it between binary readers and
 * writers and a stream named "Checksum" inside a compound-file storage. The storage overloads open
 * the stream, creating it on save, and pass it to the base class.
 */
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl
{
    public class ChecksumContainer : ItemBase, Abstract.IChecksumContainer
    {
        public uint Value { get; set; }

        public override void Save(IBinaryWriter writer)
        {
            writer.Write(Value);
        }

        public override void Load(IBinaryReader reader)
        {
            Value = reader.ReadUInt32();
        }

        public void Save(ICFStorage storage)
        {
            using (var stream = storage.GetOrAddStream("Checksum"))
            {
                base.Save(stream);
            }
        }

        public void Load(ICFStorage storage)
        {
            using (var stream = storage.GetStreamAsStreamCopy("Checksum"))
            {
                base.Load(stream);
            }
        }
    }
}
