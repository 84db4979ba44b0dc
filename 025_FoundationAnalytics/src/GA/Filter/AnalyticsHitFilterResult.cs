/*
 * Three outcomes a hit filter gives back for a builder.
 */
namespace Foundation.Analytics.GA.Filter;

public enum AnalyticsHitFilterResult
{
    Ignore,
    Allow,
    Deny,
}
