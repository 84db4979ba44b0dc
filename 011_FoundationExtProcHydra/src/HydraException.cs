/*
 * Defines the exception type for the Hydra launcher code; each of its four constructors passes its
 * arguments straight to the matching Exception base constructor.
 */
namespace Foundation.ExtProc.Hydra;

using System;
using System.Runtime.Serialization;

[Serializable]
public class HydraException : Exception
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public HydraException()
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public HydraException(string message) :
        base(message)
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public HydraException(string message, Exception innerException) :
        base(message, innerException)
    {
    }

    /// <summary>
    /// Used when a serialized instance is rebuilt, pairing with the [Serializable] attribute on the
    /// class.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected HydraException(SerializationInfo info, StreamingContext context) :
        base(info, context)
    {
    }
}
