/*
 * Holds one unsigned 32-bit checksum value.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract;

public interface IChecksumContainer : IItem, IContainer
{
    uint Value { get; set; }
}
