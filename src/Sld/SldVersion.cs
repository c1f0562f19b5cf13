using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Sld;

public class SldVersion : ItemBase, ISldVersion
{
    public ushort Major { get; set; } = 4;
    public ushort Minor { get; set; } = 13;
    public ushort Patch { get; set; }
    public ushort Build { get; set; } = 2;

    /// <summary>
    /// Load reads the fields in the order Save writes them, because the record has no tags.
    /// </summary>
    public override void Load(IBinaryReader reader)
    {
        Major = reader.ReadUInt16();
        Minor = reader.ReadUInt16();
        Patch = reader.ReadUInt16();
        Build = reader.ReadUInt16();
    }

    public override void Save(IBinaryWriter writer)
    {
        writer.Write(Major);
        writer.Write(Minor);
        writer.Write(Patch);
        writer.Write(Build);
    }

    public override string ToString()
    {
        return $"{Major}.{Minor}.{Patch}.{Build}";
    }
}
