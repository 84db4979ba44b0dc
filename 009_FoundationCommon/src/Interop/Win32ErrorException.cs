/*
 * Wraps Win32 errors in a serializable Win32Exception subtype whose code-taking constructors also
 * copy the raw error code into HResult.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security;

namespace Foundation.Common.Interop;

[Serializable]
public class Win32ErrorException : Win32Exception
{
    public Win32ErrorException()
    {
    }

    public Win32ErrorException(int errorCode) : base(errorCode)
    {
         // Copies the raw code unchanged, so an error code of 5 gives an HResult of 5, equal to
         // NativeErrorCode.
         HResult = errorCode;
    }

    public Win32ErrorException(string message) : base(message)
    {
    }

    public Win32ErrorException(int errorCode, string message) : base(errorCode, message)
    {
        HResult = errorCode;
    }

    public Win32ErrorException(string message, Exception inner)
        : base(message, inner)
    {
    }

    protected Win32ErrorException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
