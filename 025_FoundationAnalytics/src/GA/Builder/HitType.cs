/*
 * Kinds of hit a builder can produce, one per IAnalyticsHitFactory method.
 */
namespace Foundation.Analytics.GA.Builder;

public enum HitType
{
    PageView,
    ScreenView,
    Event,
    Transaction,
    Item,
    Social,
    Exception,
    Timing,
}
