/*
 * Registers AutoMapper maps that turn a VPN token type into its RPC enum and bandwidth RPC
 * responses into subscription bandwidth objects. The Bandwidth map gets its Status from the whole
 * response, which AutoMapper resolves through the BandwidthResponse-to-BandwidthStatus map, so
 * both maps must be registered on the same configuration. Two helpers turn Unix seconds and
 * protobuf timestamps into UTC DateTime values for the status maps.
 */
using System;
using AutoMapper;
using Foundation.Common.Rpc.Authentication.Vpn;
using Subscription = Foundation.Common.Rpc.Subscription;
using Google.Protobuf.WellKnownTypes;

namespace Foundation.UnifiedApi
{
    internal static partial class TypeMapper
    {
        private static void MappingVpnAuthenticationTokenType(IProfileExpression e)
        {
            // ConvertUsing hands the whole conversion to MapEnum, so AutoMapper does no member
            // matching for this pair.
            e.CreateMap<VpnAuthenticationTokenType, Rpc.VPNAuthRequest.Types.TokenType>()
                .ConvertUsing(type => MapEnum<VpnAuthenticationTokenType, Rpc.VPNAuthRequest.Types.TokenType>(type));
        }

        private static void MappingBandwidth(IProfileExpression e)
        {
            // MemberList.Destination makes configuration validation require each Bandwidth member
            // to be mapped or matched by name.
            e.CreateMap<Rpc.BandwidthResponse, Subscription.Bandwidth>(MemberList.Destination)
                .ForMember(it => it.Last24Hours, x => x.MapFrom(it => ParseBandwidth(it)))
                .ForMember(it => it.SoftLimit, x => x.MapFrom(it => (long)it.SoftLimitBytes))
                .ForMember(it => it.Status, x => x.MapFrom(it => it));
        }

        /// <summary>
        /// The two status maps keep identical member rules, so a change to one should be mirrored
        /// in the other to keep both messages mapping alike.
        /// </summary>
        private static void MappingBandwidthStatus(IProfileExpression e)
        {
            // The window, consumption and limit come from the status the server computed. The
            // remaining reset time is the server's too, and the next period starts at its reset
            // timestamp (Unix seconds).
            e.CreateMap<Rpc.BandwidthResponse, Subscription.BandwidthStatus>(MemberList.Destination)
                .ForMember(it => it.PeriodDuration, x => x.MapFrom(it => TimeSpan.FromSeconds(it.BandwidthStatus.PeriodDurationSeconds)))
                .ForMember(it => it.Consumed, x => x.MapFrom(it => it.BandwidthStatus.ConsumedBytes))
                .ForMember(it => it.Limit, x => x.MapFrom(it => it.BandwidthStatus.LimitBytes))
                .ForMember(it => it.IsLimitReached, x => x.MapFrom(it => it.BandwidthStatus.IsLimitReached))
                .ForMember(it => it.ResetTimeRemaining, x => x.MapFrom(it => TimeSpan.FromSeconds(it.BandwidthStatus.ResetSecondsRemaining)))
                .ForMember(it => it.NextPeriodStart, x => x.MapFrom(it => UnixSecondsToDateTime((ulong)it.BandwidthStatus.ResetSecondsTimestamp)));

            // Same rules as the BandwidthResponse map, for the limit-reached message.
            e.CreateMap<Rpc.BandwidthLimitReachedResponse, Subscription.BandwidthStatus>(MemberList.Destination)
                .ForMember(it => it.PeriodDuration, x => x.MapFrom(it => TimeSpan.FromSeconds(it.BandwidthStatus.PeriodDurationSeconds)))
                .ForMember(it => it.Consumed, x => x.MapFrom(it => it.BandwidthStatus.ConsumedBytes))
                .ForMember(it => it.Limit, x => x.MapFrom(it => it.BandwidthStatus.LimitBytes))
                .ForMember(it => it.IsLimitReached, x => x.MapFrom(it => it.BandwidthStatus.IsLimitReached))
                .ForMember(it => it.ResetTimeRemaining, x => x.MapFrom(it => TimeSpan.FromSeconds(it.BandwidthStatus.ResetSecondsRemaining)))
                .ForMember(it => it.NextPeriodStart, x => x.MapFrom(it => UnixSecondsToDateTime((ulong)it.BandwidthStatus.ResetSecondsTimestamp)));
        }

        private static DateTime UnixSecondsToDateTime(ulong seconds)
        {
            // The result is default unless TryFromUnixTimeSeconds succeeds.
            DateTimeOffset result = default;
            // The boolean result is ignored, so the caller gets whatever value the out parameter
            // holds when the call returns.
            Foundation.Common.Chrono.TryFromUnixTimeSeconds((long)seconds, out result);
            // A default DateTimeOffset gives DateTime.MinValue with Kind Utc.
            return result.UtcDateTime;
        }

        /// <summary>
        /// Only Seconds is read and Nanos is dropped, so a timestamp of 10 seconds and 900000000
        /// nanos maps to the 10-second instant.
        /// </summary>
        private static DateTime TimestampToDateTime(Timestamp timestamp)
        {
            DateTimeOffset result = default;
            Foundation.Common.Chrono.TryFromUnixTimeSeconds(timestamp.Seconds, out result);
            return result.UtcDateTime;
        }
    }
}
