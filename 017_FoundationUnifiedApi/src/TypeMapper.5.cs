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
            // Both enums are converted through MapEnum rather than by member name.
            e.CreateMap<VpnAuthenticationTokenType, Rpc.VPNAuthRequest.Types.TokenType>()
                .ConvertUsing(type => MapEnum<VpnAuthenticationTokenType, Rpc.VPNAuthRequest.Types.TokenType>(type));
        }

        private static void MappingBandwidth(IProfileExpression e)
        {
            // Status is mapped from the whole response, so it uses the
            // BandwidthResponse-to-BandwidthStatus map. MemberList.Destination means configuration
            // validation requires every Bandwidth member to be mapped.
            e.CreateMap<Rpc.BandwidthResponse, Subscription.Bandwidth>(MemberList.Destination)
                .ForMember(it => it.Last24Hours, x => x.MapFrom(it => it.Last24HoursValue))
                .ForMember(it => it.SoftLimit, x => x.MapFrom(it => it.SoftLimit24))
                .ForMember(it => it.Status, x => x.MapFrom(it => it));
        }

        private static void MappingBandwidthStatus(IProfileExpression e)
        {
            // Last24Hours chooses the window. When it is set, the duration, consumption and limit
            // all come from the 24-hour fields. Otherwise they come from the one-hour fields. The
            // remaining reset time is taken against DateTime.UtcNow when the mapping runs, so it
            // is negative once NextResetTime has passed.
            e.CreateMap<Rpc.BandwidthResponse, Subscription.BandwidthStatus>(MemberList.Destination)
                .ForMember(it => it.PeriodDuration, x => x.MapFrom(it => it.Last24Hours ? TimeSpan.FromHours(24) : TimeSpan.FromHours(1)))
                .ForMember(it => it.Consumed, x => x.MapFrom(it => it.Last24Hours ? it.Last24HoursValue : it.LastHourValue))
                .ForMember(it => it.Limit, x => x.MapFrom(it => it.Last24Hours ? it.SoftLimit24 : it.SoftLimit))
                .ForMember(it => it.IsLimitReached, x => x.MapFrom(it => it.Status == Rpc.BandwidthStatus.LimitReached))
                .ForMember(it => it.ResetTimeRemaining, x => x.MapFrom(it => UnixSecondsToDateTime(it.NextResetTime) - DateTime.UtcNow))
                .ForMember(it => it.NextPeriodStart, x => x.MapFrom(it => UnixSecondsToDateTime(it.NextResetTime)));

            // Same rules as the BandwidthResponse map, for the limit-reached message. Here
            // Limit_reached and Next_reset_time go through Convert before use.
            e.CreateMap<Rpc.BandwidthLimitReachedResponse, Subscription.BandwidthStatus>(MemberList.Destination)
                .ForMember(it => it.PeriodDuration, x => x.MapFrom(it => it.Last_24_Hours ? TimeSpan.FromHours(24) : TimeSpan.FromHours(1)))
                .ForMember(it => it.Consumed, x => x.MapFrom(it => it.Last_24_Hours ? it.Last_24_Hours_value : it.Last_Hour_value))
                .ForMember(it => it.Limit, x => x.MapFrom(it => it.Last_24_Hours ? it.Last_24_Hours_softLimitValue : it.Last_Hour_softLimitValue))
                .ForMember(it => it.IsLimitReached, x => x.MapFrom(it => Convert.ToBoolean(it.Limit_reached)))
                .ForMember(it => it.ResetTimeRemaining, x => x.MapFrom(it => UnixSecondsToDateTime(Convert.ToUInt64(it.Next_reset_time)) - DateTime.UtcNow))
                .ForMember(it => it.NextPeriodStart, x => x.MapFrom(it => UnixSecondsToDateTime(Convert.ToUInt64(it.Next_reset_time))));
        }

        private static DateTime UnixSecondsToDateTime(ulong seconds)
        {
            // The result stays default unless TryFromUnixTimeSeconds sets it through the ref
            // argument.
            DateTimeOffset result = default;
            Foundation.Common.Chrono.TryFromUnixTimeSeconds((long)seconds, ref result);
            return result.UtcDateTime;
        }

        /// <summary>
        /// Only Seconds is used, so the Nanos fraction is dropped. For example, 10.9 s maps to 10
        /// s.
        /// </summary>
        private static DateTime TimestampToDateTime(Timestamp timestamp)
        {
            DateTimeOffset result = default;
            Foundation.Common.Chrono.TryFromUnixTimeSeconds(timestamp.Seconds, ref result);
            return result.UtcDateTime;
        }
    }
}
