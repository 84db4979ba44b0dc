/*
 * Supplies AutoMapper member options and key-value accessors for turning RPC responses into SDK
 * values. Each Map method receives the configuration for one destination member of BandwidthStatus
 * and registers a MapFrom expression that reads the nested BandwidthStatus of the source response.
 * The expression runs later, when AutoMapper performs a mapping, not when the method is called.
 * Both response types get the same byte counts, limit flag, reset interval and reset time, and
 * only the limit-reached response also supplies a period duration.
 */
using AutoMapper;
using Foundation.Common.Rpc.Communication;
using Foundation.Common.Rpc.Status;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Rpc.Web3Api;
using Foundation.UnifiedApi.Rpc.Overridden.Account;
using System;
using HealthStatus = Foundation.UnifiedApi.Rpc.HealthStatus;
using RpcAccount = Foundation.UnifiedApi.Rpc.Account;
using RpcRewardInformation = Foundation.UnifiedApi.Rpc.RewardInformation;
using RpcCountryStatusResponse = Foundation.Sdk.CountryStatus;
using RpcBandwidthResponse = Foundation.UnifiedApi.Rpc.BandwidthResponse;
using RpcBandwidthLimitReachedResponse = Foundation.UnifiedApi.Rpc.BandwidthLimitReachedResponse;
using RpcKeyValue = Foundation.UnifiedApi.Rpc.KeyValue;

namespace Foundation.UnifiedApi
{
    internal static partial class TypeMapper
    {
        private sealed partial class MappingExpressions
        {
            /// <summary>
            /// Byte counts and the flag copy across unchanged, with no unit conversion.
            /// </summary>
            internal void MapBandwidthConsumedBytes(IMemberConfigurationExpression<RpcBandwidthResponse, BandwidthStatus, long> options)
            {
                options.MapFrom(src => src.BandwidthStatus.ConsumedBytes);
            }

            internal void MapBandwidthLimitBytes(IMemberConfigurationExpression<RpcBandwidthResponse, BandwidthStatus, long> options)
            {
                options.MapFrom(src => src.BandwidthStatus.LimitBytes);
            }

            internal void MapBandwidthIsLimitReached(IMemberConfigurationExpression<RpcBandwidthResponse, BandwidthStatus, bool> options)
            {
                options.MapFrom(src => src.BandwidthStatus.IsLimitReached);
            }

            /// <summary>
            /// The seconds count is cast to double because TimeSpan.FromSeconds takes a double; a
            /// value of 90 becomes a TimeSpan of 1 minute 30 seconds.
            /// </summary>
            internal void MapBandwidthResetRemaining(IMemberConfigurationExpression<RpcBandwidthResponse, BandwidthStatus, TimeSpan> options)
            {
                options.MapFrom(src => TimeSpan.FromSeconds((double)src.BandwidthStatus.ResetSecondsRemaining));
            }

            internal void MapBandwidthResetTime(IMemberConfigurationExpression<RpcBandwidthResponse, BandwidthStatus, DateTime> options)
            {
                // The timestamp is cast to ulong before it reaches UnixTimestampToDateTime, which
                // turns it into the destination DateTime.
                options.MapFrom(src => UnixTimestampToDateTime((ulong)src.BandwidthStatus.ResetSecondsTimestamp));
            }

            /// <summary>
            /// Only the limit-reached response has a period length; it is converted the same way as
            /// the reset interval, so 3600 becomes one hour.
            /// </summary>
            internal void MapLimitReachedPeriodDuration(IMemberConfigurationExpression<RpcBandwidthLimitReachedResponse, BandwidthStatus, TimeSpan> options)
            {
                options.MapFrom(src => TimeSpan.FromSeconds((double)src.BandwidthStatus.PeriodDurationSeconds));
            }

            /// <summary>
            /// These repeat the bandwidth mappings because the options type is generic over the
            /// source, so each source type needs its own methods.
            /// </summary>
            internal void MapLimitReachedConsumedBytes(IMemberConfigurationExpression<RpcBandwidthLimitReachedResponse, BandwidthStatus, long> options)
            {
                options.MapFrom(src => src.BandwidthStatus.ConsumedBytes);
            }

            internal void MapLimitReachedLimitBytes(IMemberConfigurationExpression<RpcBandwidthLimitReachedResponse, BandwidthStatus, long> options)
            {
                options.MapFrom(src => src.BandwidthStatus.LimitBytes);
            }

            internal void MapLimitReachedIsLimitReached(IMemberConfigurationExpression<RpcBandwidthLimitReachedResponse, BandwidthStatus, bool> options)
            {
                options.MapFrom(src => src.BandwidthStatus.IsLimitReached);
            }

            internal void MapLimitReachedResetRemaining(IMemberConfigurationExpression<RpcBandwidthLimitReachedResponse, BandwidthStatus, TimeSpan> options)
            {
                options.MapFrom(src => TimeSpan.FromSeconds((double)src.BandwidthStatus.ResetSecondsRemaining));
            }

            internal void MapLimitReachedResetTime(IMemberConfigurationExpression<RpcBandwidthLimitReachedResponse, BandwidthStatus, DateTime> options)
            {
                options.MapFrom(src => UnixTimestampToDateTime((ulong)src.BandwidthStatus.ResetSecondsTimestamp));
            }

            internal string GetKey(RpcKeyValue item)
            {
                return item.Key;
            }

            internal string GetValue(RpcKeyValue item)
            {
                return item.Value;
            }

            /// <summary>
            /// True only when the item's DataType is Integer; every other type gives false.
            /// </summary>
            internal bool IsIntegerValue(RpcKeyValue item)
            {
                return item.DataType == RpcKeyValue.Types.DataType.Integer;
            }

            /// <summary>
            /// Returns the raw string unchanged, so turning it into a number is left to the caller.
            /// </summary>
            internal string GetIntegerValue(RpcKeyValue item)
            {
                return item.Value;
            }
        }
    }
}
