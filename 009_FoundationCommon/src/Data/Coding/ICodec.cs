namespace Foundation.Common.Data.Coding;

/// <summary>
/// Provides an interface for conversion input data (i.g. plain text) to output data (i.g. encoded text)
/// </summary>
/// <typeparam name="TIn">A type of input data</typeparam>
/// <typeparam name="TOut">A type of output data</typeparam>
public interface ICodec<in TIn, out TOut>
{
    /// <summary>
    /// Encodes an input data.
    /// </summary>
    /// <param name="value">An input data</param>
    /// <returns>An output data</returns>
    TOut Encode(TIn value);
}
