/*
 * Builds an AutoMapper mapper that converts between generated RPC message types and DataContract
 * classes. Create registers the explicit maps, then applies blanket null-handling rules to every
 * map before building the configuration. ShouldMapProperty decides which properties AutoMapper
 * considers, based on the kind of type that declares each property. The Is* helpers classify types
 * and members for both steps.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using AutoMapper;
using AutoMapper.Internal;
using Google.Protobuf.Collections;
using Foundation.Common.Extensions;
using Foundation.Common.Rpc;
using Foundation.Common.Rpc.Subscription;
using AutoMapper.Configuration;

using NLog;

namespace Foundation.UnifiedApi
{
    internal static partial class TypeMapper
    {
        private static readonly ILogger _Logger = LogManager.GetCurrentClassLogger();

        public static IMapper Create()
        {
            MapperConfigurationExpression expression = new MapperConfigurationExpression();
            // Hooks the property filter into every map, so contract and message types are only
            // matched on the properties ShouldMapProperty accepts.
            expression.ShouldMapProperty = p => ShouldMapProperty(p);

            // SubscriptionStatus
            ApplyCommon_Foundation_UnifiedApi_Rpc_UserStatusToCommon_Rpc_Subscription_SubscriptionStatusMappingRules(expression);
            // BundleConfig
            ApplyCommon_Foundation_UnifiedApi_Rpc_BundleConfigToCommon_Rpc_Subscription_BundleConfigMappingRules(expression);
            // The rules of TypeMapper.ProductMaps, .ConfigurationMaps, .ResponseMaps and .BandwidthMaps
            CreateBundleApplicationMap(expression);
            CreatePackageMap(expression);
            CreateProductMap(expression);
            CreateUpsellProductMap(expression);
            RegisterConfiguration(expression);
            RegisterSubscriptionPeriod(expression);
            RegisterCreditCard(expression);
            MapPurchaseResponses(expression);
            MapVpnAuthResponse(expression);
            MapSignInInfo(expression);
            MapSignUpInfo(expression);
            MapStoreAuthResponse(expression);
            MapDeviceLinkStatus(expression);
            MapRedeemStatus(expression);
            MapGoogleSigninStatus(expression);
            MapSupportChatParameters(expression);
            MapUpsellType(expression);
            MappingVpnAuthenticationTokenType(expression);
            MappingBandwidth(expression);
            MappingBandwidthStatus(expression);

            // Runs once per registered type map when the configuration is built, so it also covers
            // maps created by the helper calls above.
            expression.ForAllMaps((tm, me) =>
            {
                if (IsContractClass(tm.SourceType) && IsGeneratedMessageType(tm.DestinationType))
                {
                    // For contract-to-message maps, a member is copied only when the source value is
                    // not null. A null source member is skipped, leaving the destination as it is.
                    me.ForAllMembers(opt => opt.Condition((src, dest, memberSource, memberDest) => {
                        // Ignore mapping to generated message type
                        return (memberSource != null);
                    }));
                    return;
                }

                if (IsGeneratedMessageType(tm.SourceType) && IsContractClass(tm.DestinationType))
                {
                    // Message-to-contract maps get a per-member check instead of a blanket rule.
                    me.ForAllMembers(opt =>
                    {
                        var destTypeInfo = opt.DestinationMember.GetMemberType();
                        // Only a destination member whose type is both an enum and marked with
                        // DataContractAttribute gets the null check below. Every other member
                        // returns early and keeps AutoMapper's default behaviour.
                        if (!destTypeInfo.IsEnum || !IsContractClass(destTypeInfo))
                        {
                            return;
                        }

                        // Ignore mapping enum from generated message type
                        opt.Condition((src, dest, memberSource, memberDest) => (memberSource != null));
                    });
                }
            });

            // Every map and rule must be on the expression before this point, because the
            // configuration is built from it here and the mapper comes from that configuration.
            var configuration = new MapperConfiguration(expression);
            var mapper = configuration.CreateMapper();

            return mapper;
        }

        /// <summary>
        /// Contract classes expose only their DataMember properties. Generated message types expose
        /// read-write properties plus getter-only RepeatedField collections. Properties declared on
        /// any other type are always mapped.
        /// </summary>
        private static bool ShouldMapProperty(PropertyInfo p)
        {
            var type = p.DeclaringType;

            if (IsContractClass(type)) return IsDataMember(p);
            else if (IsGeneratedMessageType(type))
            {
                // Ignore DeviceInfo properties
                if (p.PropertyType == typeof(Rpc.DeviceInfo)) return false;

                if (p.CanRead && p.CanWrite) return true;
                else if (p.CanRead && p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(RepeatedField<>)) return true;
                else return false;
            }

            return true;
        }

        /// <summary>
        /// Takes a MemberInfo, so it works on both types (as in Create) and properties.
        /// </summary>
        private static bool IsContractClass(MemberInfo info)
        {
            return Attribute.IsDefined(info, typeof(DataContractAttribute));
        }

        private static bool IsDataMember(MemberInfo info)
        {
            return Attribute.IsDefined(info, typeof(DataMemberAttribute));
        }

        private static bool IsGeneratedMessageType(Type type)
        {
            return Rpc.UnifiedApiReflection.IsGenerated(type);
        }

        /// <summary>
        /// Maps UserStatus onto SubscriptionStatus. Experiments and Flags are left untouched. The
        /// version comes from a constant, and the timestamp is the UTC time at the moment each
        /// mapping runs. The token is set to the pre-subscription constant and the refresh token is
        /// set to an empty string, whatever the source holds.
        /// </summary>
        private static void ApplyCommon_Foundation_UnifiedApi_Rpc_UserStatusToCommon_Rpc_Subscription_SubscriptionStatusMappingRules(IProfileExpression p)
        {
            IMappingExpression<Rpc.UserStatus, SubscriptionStatus> mapping = p.CreateMap<Rpc.UserStatus, SubscriptionStatus>();

            mapping.ForMember(dest => dest.Experiments,
                 opt => { opt.Ignore(); });

            mapping.ForMember(dest => dest.Flags,
                 opt => { opt.Ignore(); });

            mapping.ForMember(dest => dest.DataContractVersion,
                opt => { opt.MapFrom(src => SubscriptionStatus.CurrentDataContractVersion); });

            mapping.ForMember(dest => dest.DataContractTimestamp,
                opt => { opt.MapFrom(src => DateTime.UtcNow); });

            mapping.ForMember(dest => dest.JWTToken,
                opt => { opt.MapFrom(src => Rpc.UnifiedApiConstants.JWTTokenForPreSubscriptionUser); });

            mapping.ForMember(dest => dest.JWTRefreshToken,
                opt => { opt.MapFrom(src => String.Empty); });
        }

        /// <summary>
        /// Maps the RPC BundleConfig onto the contract BundleConfig. BannerText, Title and Subtitle
        /// are never written, and the version is always the current constant rather than a source
        /// value.
        /// </summary>
        private static void ApplyCommon_Foundation_UnifiedApi_Rpc_BundleConfigToCommon_Rpc_Subscription_BundleConfigMappingRules(IProfileExpression p)
        {
            IMappingExpression<Rpc.BundleConfig, BundleConfig> mapping = p.CreateMap<Rpc.BundleConfig, BundleConfig>();

            mapping.ForMember(dest => dest.BannerText,
               opt => { opt.Ignore(); });

            mapping.ForMember(dest => dest.Title,
               opt => { opt.Ignore(); });

            mapping.ForMember(dest => dest.Subtitle,
                opt => { opt.Ignore(); });

            mapping.ForMember(dest => dest.DataContractVersion,
                opt => { opt.MapFrom(src => BundleConfig.CurrentDataContractVersion); });
        }
    }
}
