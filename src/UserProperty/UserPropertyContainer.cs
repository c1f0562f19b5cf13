/*
 * A user property is a display name and a value, written as two Uld strings in that order; a null
 * read becomes an empty string, so neither property is null after Load.
 */
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.UserProperty;

public class UserPropertyContainer : ItemBase, IUserPropertyContainer
{
    public string DisplayName { get; set; } = string.Empty;
    public string Value { get; set; } = string.Empty;

    public override void Load(IBinaryReader reader)
    {
        DisplayName = reader.ReadUldString() ?? string.Empty;
        Value = reader.ReadUldString() ?? string.Empty;
    }

    public override void Save(IBinaryWriter writer)
    {
        writer.WriteUldString(DisplayName);
        writer.WriteUldString(Value);
    }
}
