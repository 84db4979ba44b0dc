using System;
using Foundation.Common.Web;

namespace Foundation.UnifiedApi.Rpc
{
	/// <summary>
	/// A request of the backend API: it carries the device information and is posted to
	/// {Version}/{Resource} (see ApiHttpChannel).
	/// </summary>
	internal interface IRequestMessage
	{
		DeviceInfo DeviceInfo { get; set; }

		string Resource { get; }

		string Version { get; }

		TimeSpan TimeoutInflation { get; }
	}

	/// <summary>
	/// A request whose answer is parsed as <typeparamref name="TResponse"/>.
	/// </summary>
	internal interface IRequestMessage<TRequest, TResponse> : IRequestMessage
	{
	}

	internal interface IResponseMessage
	{
		ResponseStatus ResponseStatus { get; }

		ResponseMetadata ResponseMetadata { get; set; }

		bool TryGetErrorInfo(out int code, out string message);
	}

	internal interface IResponseMessage<TResponse> : IResponseMessage
	{
	}
}
