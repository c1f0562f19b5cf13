using System;

namespace UnifiedLuminaireDataTools.Abstract.Exceptions;

/// <summary>
/// A call does not fit the object's current state.
/// </summary>
public class InvalidStateException : Exception
{
    public InvalidStateException(string message) : base(message)
    {
    }
}
