using System;

namespace UnifiedLuminaireDataTools.Abstract.Exceptions;

/// <summary>
/// A storage holds an entry that its item does not know.
/// </summary>
public class UnknownStorageItemException : Exception
{
    public UnknownStorageItemException(string message) : base(message)
    {
    }
}
