/*
 * Registers AutoMapper maps between the RPC message types and the UnifiedApi types, each method
 * adding its maps to the IProfileExpression it is given. Purchase and VPN results copy nested
 * subscription and upsell members, which AutoMapper converts through the maps for those member
 * types. Link statuses go through EnumValueConverter, and the remaining maps rely on matching
 * member names.
 */
using AutoMapper;
using System;
using System.Linq.Expressions;
using Foundation.UnifiedApi.Rpc;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Rpc.Authentication.Vpn;

namespace Foundation.UnifiedApi
{
    ///<summary>Provides mappings between Common.Rpc and UnifiedApi.Rpc types</summary>
    internal static partial class TypeMapper
    {
//--- private

        private static void MapPurchaseResponses (IProfileExpression e)
        {
            // The enum fields of PurchaseReceipt are cast from the raw values on the message, so
            // an underlying value outside the target enum still converts, just as an unnamed
            // value; the subscription and the proposed upsell go through their own maps.
            e.CreateMap<PurchaseResponse, PurchaseReceipt>()
                .ForMember(r => r.Error, c =>c.MapFrom(s => (PurchaseError)s.PurchaseStatus))
                .ForMember(r => r.Subscription, c => c.MapFrom(s => s.UserStatus))
                .ForMember(r => r.ProposedUpsell, c => c.MapFrom(s => s.UpsellData))
                .ForMember(r => r.DeclineReason, c => c.MapFrom(s => (PurchaseDeclineReason)s.DeclineReason));
            // The upsell purchase response produces the same PurchaseReceipt as a plain purchase,
            // so callers get one receipt type for both paths; its enums are cast from raw values
            // in the same way.
            e.CreateMap<UpsellPurchaseResponse, PurchaseReceipt>()
                .ForMember(r => r.Error, c => c.MapFrom(s => (PurchaseError)s.Error))
                .ForMember(r => r.Subscription, c => c.MapFrom(s => s.Subscription))
                .ForMember(r => r.ProposedUpsell, c => c.MapFrom(s => s.ProposedUpsell))
                .ForMember(r => r.DeclineReason, c => c.MapFrom(s => (PurchaseDeclineReason)s.DeclineReason));
        }

        private static void MapVpnAuthResponse (IProfileExpression e)
        {
            // The auth method is cast from the raw value, and JWT is explicitly cast to string
            // before it is assigned to Jwt.
            e.CreateMap<VPNAuthResponse, VpnAuthenticationResult>()
                .ForMember(r => r.AuthenticationMethod, c => c.MapFrom(s => (VpnAuthenticationMethod)s.AuthMethod))
                .ForMember(r => r.Jwt, c => c.MapFrom(s => (string)s.JWT))
                .ForMember(r => r.Subscription, c => c.MapFrom(s => s.UserStatus));
        }
        private static void MapSignInInfo (IProfileExpression e)
        {
            // With no ForMember calls, members are filled only where AutoMapper matches them by
            // name.
            e.CreateMap<SignInInfo, SigninRequest>();
        }
        private static void MapSignUpInfo (IProfileExpression e)
        {
            e.CreateMap<SignUpInfo, SignupRequest>();
        }

        private static void MapStoreAuthResponse (IProfileExpression e)
        {
            e.CreateMap<WinStoreAuthResponse, StoreConfig>();
        }

        private static void MapDeviceLinkStatus (IProfileExpression e)
        {
            // Both link-status enums, from two different responses, convert to one
            // DeviceLinkStatus. ConvertUsing replaces AutoMapper's default enum mapping, so
            // EnumValueConverter alone decides the result.
            e.CreateMap<BNLinkResponse.Types.LinkStatus, DeviceLinkStatus>().ConvertUsing(s => EnumValueConverter<BNLinkResponse.Types.LinkStatus, DeviceLinkStatus>(s));
            e.CreateMap<Vpn360MagicLinkResponse.Types.LinkStatus, DeviceLinkStatus>().ConvertUsing(s => EnumValueConverter<Vpn360MagicLinkResponse.Types.LinkStatus, DeviceLinkStatus>(s));
        }

        private static void MapRedeemStatus (IProfileExpression e)
        {
            // ResponseStatus has maps to both RedeemStatus and GoogleSigninStatus. The destination
            // type named in the Map call picks which map runs.
            e.CreateMap<ResponseStatus, RedeemStatus>();
        }

        private static void MapGoogleSigninStatus (IProfileExpression e)
        {
            e.CreateMap<ResponseStatus, GoogleSigninStatus>();
        }

        private static void MapSupportChatParameters(IProfileExpression e)
        {
            // Like the other maps without ForMember calls, this copies only members whose names
            // match.
            e.CreateMap<SupportChatParameters, AdaChatConfigRequest.Types.AdaChatConfigParameterList>();
        }

        private static void MapUpsellType(IProfileExpression e)
        {
            e.CreateMap<UpsellType, UpsellData.Types.Type>();
        }
    }
}
