/*
 * Creates identifications from a client id, a user id, or both. Each can be given as a fixed value
 * or through an IValueProvider.
 */
using System;
using Foundation.Common.Data;

namespace Foundation.Analytics.Identification;

public interface IAnalyticsIdentificationFactory
{
    IAnalyticsIdentification Client(Guid clientId);
    /// <summary>
    /// This overload takes the client id from a provider instead of a fixed Guid.
    /// </summary>
    IAnalyticsIdentification Client(IValueProvider<Guid> clientIdProvider);

    IAnalyticsIdentification User(string userId);
    IAnalyticsIdentification User(IValueProvider<string> userIdProvider);

    /// <summary>
    /// Mixed takes both ids, in either the fixed form or the provider form.
    /// </summary>
    IAnalyticsIdentification Mixed(Guid clientId, string userId);
    IAnalyticsIdentification Mixed(IValueProvider<Guid> clientIdProvider, IValueProvider<string> userIdProvider);
}
