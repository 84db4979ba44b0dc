/*
 * Starts one builder for each HitType kind and takes that kind's leading fields as arguments. Each
 * method returns a concrete HitBuilder subtype, so callers can go on setting fields specific to
 * that kind. Exception() takes no arguments at all.
 */
using System;
using Foundation.Analytics.GA.Builder;

namespace Foundation.Analytics.GA;

public interface IAnalyticsHitFactory
{
    EventHitBuilder Event(string category, string action);
    TransactionHitBuilder Transaction(string transactionId);
    ItemHitBuilder Item(string transactionId, string itemName);
    SocialHitBuilder Social(string network, string action, string target);
    TimingHitBuilder Timing(string category, string variable, long time);
    PageViewHitBuilder PageView(string location);
    /// <summary>
    /// A second form of PageView that takes the host and path separately instead of one full
    /// location.
    /// </summary>
    PageViewHitBuilder PageView(string host, string path);
    ScreenViewHitBuilder ScreenView(string screen);
    ExceptionHitBuilder Exception();
}
