/*
 * Takes the major and minor parts of a System.Version, compares them with other versions, and
 * moves the pair between a toolbox binary reader or writer and a compound-file storage.
 */
using System;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    /// <summary>
    /// A major and a minor number, stored as two Int32 values in the "VersionInfo" stream.
    /// </summary>
    public class UldVersion : ItemBase, IUldVersion
    {
        /// <summary>
        /// Build and Revision of the given version are dropped; a null version throws
        /// NullReferenceException.
        /// </summary>
        public UldVersion(Version version)
        {
            Major = version.Major;
            Minor = version.Minor;
        }

        public int Major { get; set; }
        public int Minor { get; set; }

        /// <summary>
        /// Compares by number, so 1.10 is not lower than 1.5.
        /// </summary>
        public bool IsLower(Version version)
        {
            // Checked against new Version(1, 18, 0), a stored 1.18 counts as lower, because the
            // rebuilt two-part Version has Build -1. A negative stored part makes the Version
            // constructor throw.
            return new Version(Major, Minor) < version;
        }

        public override void Load(IBinaryReader reader)
        {
            // Major is read before Minor, the same order Save writes them in, so the two
            // round-trip.
            Major = reader.ReadInt32();
            Minor = reader.ReadInt32();
        }

        public override void Save(IBinaryWriter writer)
        {
            writer.Write(Major);
            writer.Write(Minor);
        }

        public void Load(ICFStorage storage)
        {
            // Reads from a copy of the stream, which the using block disposes after loading.
            using (var stream = storage.GetStreamAsStreamCopy("VersionInfo"))
            {
                base.Load(stream);
            }
        }

        public void Save(ICFStorage storage)
        {
            // Reuses an existing VersionInfo stream rather than adding a second one.
            using (var stream = storage.GetOrAddStream("VersionInfo"))
            {
                base.Save(stream);
            }
        }

        public override string ToString()
        {
            return $"{Major}.{Minor}";
        }
    }
}
