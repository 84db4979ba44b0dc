/*
 * Base for RPC responses that carry settable metadata and can report their status as an error code
 * and message.
 */
using Foundation.Common.Web;

namespace Foundation.UnifiedApi.Rpc;

internal abstract class AbstractResponse<TResponse> where TResponse : AbstractResponse<TResponse>, IResponseMessage<TResponse>
{
	private ResponseMetadata responseMetadata;

	public ResponseMetadata ResponseMetadata
	{
		get
		{
			return responseMetadata;
		}
		set
		{
			responseMetadata = value;
		}
	}

	/// <summary>
	/// Reads the status through IResponseMessage on the derived type, which the self-referencing
	/// constraint allows. A failed status returns true with its error code as an int; otherwise it
	/// returns false with 0 and null.
	/// </summary>
	public virtual bool TryGetErrorInfo(out int code, out string message)
	{
		ResponseStatus responseStatus = ((IResponseMessage)(TResponse)this).ResponseStatus;
		if (!responseStatus.Success)
		{
			code = (int)responseStatus.ErrorCode;
			message = responseStatus.ErrorMessage;
			return true;
		}
		code = 0;
		message = null;
		return false;
	}

	protected AbstractResponse()
	{
		oQXNbdnJsfaWsEUWE6.M79oLcBwcEvupe3TNS.MALDLELHJGPMIOGLICPDPIHLEKJDFFFJBBOC();
	}
}
