/*
 * Creates HttpClient instances around one supplied message handler, always adding a User-Agent
 * header. The header is either the configured value or, when none was set,
 * HttpHeaderUtility.SystemUserAgent. disposeHandler is passed to HttpClient and defaults to true
 * in the one-argument constructor.
 */
using System.Net.Http;
using Foundation.Annotations;

namespace Foundation.Common.Web;

public sealed class HttpClientBuilder
{
    private readonly HttpMessageHandler _httpMessageHandler;
    private readonly bool _disposeHandler;
    private string _userAgentHeader;

    public HttpClientBuilder(HttpMessageHandler httpMessageHandler) : this(httpMessageHandler, true)
    {
    }

    public HttpClientBuilder(HttpMessageHandler httpMessageHandler, bool disposeHandler)
    {
        Check.NotNull(httpMessageHandler, nameof(httpMessageHandler));
        _httpMessageHandler = httpMessageHandler;
        _disposeHandler = disposeHandler;
    }

    /// <summary>Essential for Cloudflare CDN and various severs to recognize requests</summary>
    public HttpClientBuilder WithUserAgentHeader(string userAgent)
    {
        Check.NotEmpty(userAgent, nameof(userAgent));
        _userAgentHeader = userAgent;
        return this;
    }

    public HttpClient Build()
    {
        var httpClient = new HttpClient(_httpMessageHandler, _disposeHandler);
        if (_userAgentHeader == null)
        {
            // The fallback is stored, so later Build calls reuse it; every client from this
            // builder shares the same handler.
            _userAgentHeader = HttpHeaderUtility.SystemUserAgent;
        }
        httpClient.DefaultRequestHeaders.Add("User-Agent", _userAgentHeader);

        return httpClient;
    }
}
