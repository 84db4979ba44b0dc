using System;

namespace Foundation.Common.Web;

/// <summary>
/// This factory is responsible for spawning new web channels implemented using HttpClient. The purpose of centralizing
/// creation is to allow the user to inject behavior at the point where the instance is created.
/// </summary>
public interface IHttpChannelFactory
{
    /// <summary>
    /// Each call creates a new HttpChannel; parameters configure that instance only, not the
    /// factory.
    /// </summary>
    HttpChannel Create(Uri baseAddress, ChannelParameters parameters);
}
