namespace Foundation.Common.Interop;

using System;

#if NET48
using System.Runtime.Serialization;
#endif

[Serializable]
public class FailedLoadLibraryException
    : Exception
{
    public FailedLoadLibraryException(string message)
        : base(message)
    {
    }

    public FailedLoadLibraryException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    public FailedLoadLibraryException()
    {
    }

#if NET48
    protected FailedLoadLibraryException(
        SerializationInfo serializationInfo,
        StreamingContext streamingContext)
        : base(serializationInfo, streamingContext)
    {
    }
#endif
}
