namespace Foundation.Common.Serialization
{
    /// <summary>
    /// A codec between objects and bytes; Encode(byte[]) decodes, Encode(value) encodes.
    /// </summary>
    public interface IBitCodec : IInputBitCodec, IOutputBitCodec
    {
    }

    public interface IBitCodec<T> : IInputBitCodec<T>, IOutputBitCodec<T>
    {
    }
}
