using System;

namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// The version of a stored item, kept in its "VersionInfo" stream.
/// </summary>
public interface IUldVersion : IItem, IContainer
{
    int Major { get; set; }
    int Minor { get; set; }
    bool IsLower(Version version);
}
