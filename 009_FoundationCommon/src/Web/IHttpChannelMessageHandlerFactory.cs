using System.Net.Http;
using System.Net.Security;

namespace Foundation.Common.Web
{
	/// <summary>
	/// Creates the message handler an HttpChannel sends through; the callback checks server certificates.
	/// </summary>
	public interface IHttpChannelMessageHandlerFactory
	{
		HttpMessageHandler Create(RemoteCertificateValidationCallback certificateValidation);
	}
}
