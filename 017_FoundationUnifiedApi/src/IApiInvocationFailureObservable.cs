using System;

namespace Foundation.UnifiedApi
{
	/// <summary>
	/// Tells when an API operation could not be carried out (no answer, or an answer that could not be read).
	/// </summary>
	public interface IApiInvocationFailureObservable
	{
		event EventHandler<ApiOperationInvocationFailedEventArgs> OperationInvocationFailed;
	}

	public sealed class ApiOperationInvocationFailedEventArgs : EventArgs
	{
		public ApiOperationInvocationFailedEventArgs(Exception exception, string operationName, object tag)
		{
			Exception = exception;
			OperationName = operationName;
			Tag = tag;
		}

		public Exception Exception { get; }

		public string OperationName { get; }

		public object Tag { get; }
	}
}
