using System.Net.Http;

namespace Foundation.Common.Web;

/// <summary>
/// A delegate will be called once a response is receieved, allowing API users to extend the response metadata received.
/// </summary>
/// <param name="input">The response metadata as originally parsed and returned by Foundation.Common</param>
/// <param name="responseMessage">The http response message for a specific request</param>
/// <returns>The requested metadata</returns>
public delegate ResponseMetadata ResponseMetadataFilter(ResponseMetadata input, HttpResponseMessage responseMessage);
