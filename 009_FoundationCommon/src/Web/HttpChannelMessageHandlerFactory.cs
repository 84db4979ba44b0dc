using System.Net.Http;
using System.Net.Security;

namespace Foundation.Common.Web
{
	/// <summary>
	/// The default handler: HttpClientHandler with the channel's certificate check.
	/// </summary>
	public sealed class HttpChannelMessageHandlerFactory : IHttpChannelMessageHandlerFactory
	{
		public HttpMessageHandler Create(RemoteCertificateValidationCallback certificateValidation)
		{
			return new HttpClientHandler
			{
				ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) => certificateValidation(request, certificate, chain, errors)
			};
		}
	}
}
