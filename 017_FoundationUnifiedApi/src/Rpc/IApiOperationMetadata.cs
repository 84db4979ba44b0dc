namespace Foundation.UnifiedApi.Rpc
{
	/// <summary>
	/// Represents HTTP metadata being exchanged for a service operation
	/// </summary>
	public interface IApiOperationMetadata
	{
		System.Net.IPEndPoint RemoteEndPoint { get; }
		System.Uri Address { get; }
		System.Exception Exception { get; }
		/// <summary>
		/// Null when the exchange returned no HTTP status code.
		/// </summary>
		System.Net.HttpStatusCode? StatusCode { get; }
	}
}
