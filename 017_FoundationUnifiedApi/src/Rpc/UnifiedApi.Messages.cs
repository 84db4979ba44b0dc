namespace Foundation.UnifiedApi.Rpc
{
	// The roles of the generated messages of UnifiedApi.Messages.g.cs: each request names the response it gets
	// and the resource it is posted to (the hash of its full type name, as USigninRequest computes it).
	partial class SigninRequest : AbstractRequest, IRequestMessage<SigninRequest, SigninResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(SigninRequest).FullName); }
	partial class SigninWithTokenRequest : AbstractRequest, IRequestMessage<SigninWithTokenRequest, SigninWithTokenResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(SigninWithTokenRequest).FullName); }
	partial class SignoutRequest : AbstractRequest, IRequestMessage<SignoutRequest, SignoutResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(SignoutRequest).FullName); }
	partial class ConfigRequest : AbstractRequest, IRequestMessage<ConfigRequest, ConfigResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(ConfigRequest).FullName); }
	partial class UpsellPurchaseRequest : AbstractRequest, IRequestMessage<UpsellPurchaseRequest, UpsellPurchaseResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(UpsellPurchaseRequest).FullName); }
	partial class StatusRequest : AbstractRequest, IRequestMessage<StatusRequest, StatusResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(StatusRequest).FullName); }
	partial class Vpn360MagicLinkRequest : AbstractRequest, IRequestMessage<Vpn360MagicLinkRequest, Vpn360MagicLinkResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(Vpn360MagicLinkRequest).FullName); }
	partial class SDRequest : AbstractRequest, IRequestMessage<SDRequest, SDResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(SDRequest).FullName); }
	partial class BandwidthRequest : AbstractRequest, IRequestMessage<BandwidthRequest, BandwidthResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(BandwidthRequest).FullName); }
	partial class ClientNotificationAcknowledgeRequest : AbstractRequest, IRequestMessage<ClientNotificationAcknowledgeRequest, ClientNotificationAcknowledgeResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(ClientNotificationAcknowledgeRequest).FullName); }
	partial class ReferrerRequest : AbstractRequest, IRequestMessage<ReferrerRequest, ReferrerResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(ReferrerRequest).FullName); }
	partial class SignupRequest : AbstractRequest, IRequestMessage<SignupRequest, SignupResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(SignupRequest).FullName); }
	partial class SetPasswordRequest : AbstractRequest, IRequestMessage<SetPasswordRequest, SetPasswordResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(SetPasswordRequest).FullName); }
	partial class VPNAuthRequest : AbstractRequest, IRequestMessage<VPNAuthRequest, VPNAuthResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(VPNAuthRequest).FullName); }
	partial class AdaChatConfigRequest : AbstractRequest, IRequestMessage<AdaChatConfigRequest, AdaChatConfigResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(AdaChatConfigRequest).FullName); }
	partial class RedeemRequest : AbstractRequest, IRequestMessage<RedeemRequest, RedeemResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(RedeemRequest).FullName); }
	partial class GoogleSigninRequest : AbstractRequest, IRequestMessage<GoogleSigninRequest, GoogleSigninResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(GoogleSigninRequest).FullName); }
	partial class UJwtRequest : AbstractRequest, IRequestMessage<UJwtRequest, UJwtResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(UJwtRequest).FullName); }
	partial class JwtByTokenRequest : AbstractRequest, IRequestMessage<JwtByTokenRequest, JwtByTokenResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(JwtByTokenRequest).FullName); }
	partial class JwtRefreshRequest : AbstractRequest, IRequestMessage<JwtRefreshRequest, JwtRefreshResponse> { public string Resource => MD5Service.DefaultMD5Service.Hash(typeof(JwtRefreshRequest).FullName); }

	partial class SigninWithTokenResponse : AbstractResponse<SigninWithTokenResponse>, IResponseMessage<SigninWithTokenResponse> { }
	partial class SignoutResponse : AbstractResponse<SignoutResponse>, IResponseMessage<SignoutResponse> { }
	partial class UpsellPurchaseResponse : AbstractResponse<UpsellPurchaseResponse>, IResponseMessage<UpsellPurchaseResponse> { }
	partial class SDResponse : AbstractResponse<SDResponse>, IResponseMessage<SDResponse> { }
	partial class BandwidthLimitReachedResponse : AbstractResponse<BandwidthLimitReachedResponse>, IResponseMessage<BandwidthLimitReachedResponse> { }
	partial class ClientNotificationAcknowledgeResponse : AbstractResponse<ClientNotificationAcknowledgeResponse>, IResponseMessage<ClientNotificationAcknowledgeResponse> { }
	partial class ReferrerResponse : AbstractResponse<ReferrerResponse>, IResponseMessage<ReferrerResponse> { }
	partial class SignupResponse : AbstractResponse<SignupResponse>, IResponseMessage<SignupResponse> { }
	partial class SetPasswordResponse : AbstractResponse<SetPasswordResponse>, IResponseMessage<SetPasswordResponse> { }
	partial class AdaChatConfigResponse : AbstractResponse<AdaChatConfigResponse>, IResponseMessage<AdaChatConfigResponse> { }
	partial class RedeemResponse : AbstractResponse<RedeemResponse>, IResponseMessage<RedeemResponse> { }
	partial class GoogleSigninResponse : AbstractResponse<GoogleSigninResponse>, IResponseMessage<GoogleSigninResponse> { }
	partial class UJwtResponse : AbstractResponse<UJwtResponse>, IResponseMessage<UJwtResponse> { }
	partial class JwtByTokenResponse : AbstractResponse<JwtByTokenResponse>, IResponseMessage<JwtByTokenResponse> { }
	partial class JwtRefreshResponse : AbstractResponse<JwtRefreshResponse>, IResponseMessage<JwtRefreshResponse> { }
}
