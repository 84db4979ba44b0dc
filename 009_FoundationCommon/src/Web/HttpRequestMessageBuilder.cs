/*
 * Builds an HttpRequestMessage from a fixed method and URL, plus optional authorization, custom
 * headers and a JSON body. The With methods only store their argument and return the same builder,
 * so calls can be chained and nothing touches a message until Build. Each Build call creates a new
 * message and copies the stored headers into it. When a body was given, Build wraps it in a
 * JsonHttpContent whose serializer is chosen by the body's runtime type.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using Foundation.Annotations;
using Foundation.Common.Serialization;
using JetBrains.Annotations;

namespace Foundation.Common.Web
{
	public sealed class HttpRequestMessageBuilder
	{
		private readonly HttpMethod _httpMethod;

		private readonly Uri _requestUrl;

		private readonly Dictionary<string, string> _customHeaders;

		private AuthenticationHeaderValue _authHeader;

		private object _jsonContent;

		public HttpRequestMessageBuilder(
			[NotNull] HttpMethod method,
			[NotNull] Uri requestUrl)
		{
			_httpMethod = Check.NotNull(method, nameof(method));
			_requestUrl = Check.NotNull(requestUrl, nameof(requestUrl));
			_customHeaders = new Dictionary<string, string>();
		}

		public HttpRequestMessageBuilder WithAuthorizationHeader(
			[NotNull] string authScheme,
			[NotNull] string secret)
		{
			Check.NotNull(authScheme, nameof(authScheme));
			Check.NotNull(secret, nameof(secret));

			// A later call replaces the earlier value, so only one Authorization header is kept.
			_authHeader = new AuthenticationHeaderValue(authScheme, secret);
			return this;
		}

		public HttpRequestMessageBuilder WithCustomHeader(
			[NotNull] string name,
			[NotNull] string value)
		{
			Check.NotNull(name, nameof(name));
			Check.NotNull(value, nameof(value));

			// Dictionary.Add throws on a repeated name with the same case, so each custom header
			// can be added only once per builder.
			_customHeaders.Add(name, value);
			return this;
		}

		public HttpRequestMessageBuilder WithJsonContent(
			[NotNull] object content)
		{
			Check.NotNull(content, nameof(content));

			_jsonContent = content;
			return this;
		}

		public HttpRequestMessage Build()
		{
			// If WithAuthorizationHeader was never called, Authorization stays null and the
			// message carries no such header.
			var result = new HttpRequestMessage(_httpMethod, _requestUrl)
						{
							Headers =
							{
								Authorization = _authHeader
							}
						};

			foreach (var customHeader in _customHeaders)
			{
				result.Headers.Add(customHeader.Key, customHeader.Value);
			}

			if (_jsonContent != null)
			{
#pragma warning disable CA2000 // We pass this object to the HttpRequestMessage so no dispose here
				result.Content = new JsonHttpContent(_jsonContent, ObjectFormatter.GetSerializer(_jsonContent.GetType(), MarkupType.Json));
#pragma warning restore CA2000 // Dispose objects before losing scope
			}

			return result;
		}
	}
}
