/*
 * Builds one AutoMapper configuration that turns RPC message types into the API's own models, then
 * creates and checks a shared mapper once, when the type is first used. Each CreateMap call
 * registers one source-to-destination pair, and every destination member is either mapped
 * explicitly or ignored. Collection and nested members (bundle apps, response products and popups)
 * are converted through the element maps registered alongside them. Because the check runs in the
 * static constructor, an incomplete map stops the whole type from initializing instead of failing
 * on a later Map call.
 */
using System;
using AutoMapper;
using Foundation.Common.Rpc.Subscription;

namespace Foundation.UnifiedApi
{
    internal static partial class TypeMapper
    {
        static TypeMapper()
        {
            Config = new MapperConfiguration(c =>
            {
                // Ignored members are not read from the source, so a mapped SubscriptionStatus
                // keeps whatever initial values its type gives ExpirationDate, Platform and
                // FlagCombination.
                c.CreateMap<Rpc.UserStatus, SubscriptionStatus>()
                    .ForMember(x => x.Flags, opt => opt.MapFrom(v => v.Flags))
                    .ForMember(x => x.Status, opt => opt.MapFrom(v => v.Status))
                    .ForMember(x => x.ExpirationDate, opt => opt.Ignore())
                    .ForMember(x => x.Platform, opt => opt.Ignore())
                    .ForMember(x => x.FlagCombination, opt => opt.Ignore());

                // Apps is a collection, so each element is converted through the BundleApplication
                // map registered next; without that map, configuration validation would fail.
                c.CreateMap<Rpc.BundleConfig, BundleConfig>()
                    .ForMember(x => x.Background, opt => opt.MapFrom(v => v.Background))
                    .ForMember(x => x.Title, opt => opt.MapFrom(v => v.Title))
                    .ForMember(x => x.Subtitle, opt => opt.MapFrom(v => v.Subtitle))
                    .ForMember(x => x.Apps, opt => opt.MapFrom(v => v.Apps))
                    .ForMember(x => x.MonthlyPrice, opt => opt.Ignore());

                c.CreateMap<Rpc.BundleConfig.Types.BundleApplication, BundleApplication>()
                    .ForMember(x => x.Id, opt => opt.MapFrom(v => v.Id))
                    .ForMember(x => x.Title, opt => opt.MapFrom(v => v.Title))
                    .ForMember(x => x.Description, opt => opt.MapFrom(v => v.Description))
                    .ForMember(x => x.Deeplink, opt => opt.MapFrom(v => v.Deeplink))
                    .ForMember(x => x.ReportingId, opt => opt.MapFrom(v => v.ReportingId))
                    .ForMember(x => x.IsNew, opt => opt.MapFrom(v => v.IsNew))
                    .ForMember(x => x.IsRedeemed, opt => opt.MapFrom(v => v.IsRedeemed))
                    .ForMember(x => x.RedeemUrl, opt => opt.MapFrom(v => v.RedeemUrl))
                    .ForMember(x => x.PricePerMonth, opt => opt.MapFrom(v => v.PricePerMonth))
                    .ForMember(x => x.OriginalPackageValid, opt => opt.Ignore());

                // ExpirationDate arrives as a number that is cast to ulong and passed to the
                // FromUnixTimeSeconds extension; DaysLeft is ignored here and so is not filled by
                // mapping.
                c.CreateMap<Rpc.Package, Package>()
                    .ForMember(x => x.Type, opt => opt.MapFrom(v => v.Type))
                    .ForMember(x => x.Id, opt => opt.MapFrom(v => v.Id))
                    .ForMember(x => x.Name, opt => opt.MapFrom(v => v.Name))
                    .ForMember(x => x.Platform, opt => opt.MapFrom(v => v.Platform))
                    .ForMember(x => x.AutoRenew, opt => opt.MapFrom(v => v.AutoRenew))
                    .ForMember(x => x.State, opt => opt.MapFrom(v => v.State))
                    .ForMember(x => x.ExpirationDate, opt => opt.MapFrom(v => ((ulong)v.ExpirationDate).FromUnixTimeSeconds()))
                    .ForMember(x => x.DaysLeft, opt => opt.Ignore());

#pragma warning disable 618
                // Warning 618 (use of obsolete members) is switched off only around this map and
                // restored after it.
                c.CreateMap<Rpc.ConfigResponse.Types.Product, Product>()
                    .ForMember(x => x.Type, opt => opt.MapFrom(v => v.Type))
                    .ForMember(x => x.Id, opt => opt.MapFrom(v => v.Id))
                    .ForMember(x => x.Title, opt => opt.MapFrom(v => v.Title))
                    .ForMember(x => x.Image, opt => opt.MapFrom(v => v.Image))
                    .ForMember(x => x.LinkToWeb, opt => opt.MapFrom(v => string.IsNullOrEmpty(v.LinkToWeb) ? null : new Uri(v.LinkToWeb)))
                    .ForMember(x => x.MonthlyPrice, opt => opt.MapFrom(v => v.Price.MonthlyPrice))
                    .ForMember(x => x.YearlyPrice, opt => opt.MapFrom(v => v.Price.YearlyPrice))
                    .ForMember(x => x.OriginalPackageValid, opt => opt.MapFrom(v => v.OriginalPackageValid))
                    .ForMember(x => x.Left, opt => opt.Ignore());
#pragma warning restore 618

                // The three button fields are flattened out of the nested ButtonStyle message into
                // separate properties on PopupModel.
                c.CreateMap<Rpc.ConfigResponse.Types.Popup, PopupModel>()
                    .ForMember(x => x.Title, opt => opt.MapFrom(v => v.Title))
                    .ForMember(x => x.Description, opt => opt.MapFrom(v => v.Description))
                    .ForMember(x => x.Icon, opt => opt.MapFrom(v => v.Icon))
                    .ForMember(x => x.Status, opt => opt.MapFrom(v => v.Status))
                    .ForMember(x => x.Timestamp, opt => opt.MapFrom(v => v.Timestamp))
                    .ForMember(x => x.ButtonColor, opt => opt.MapFrom(v => v.ButtonStyle.Color))
                    .ForMember(x => x.ButtonDeeplink, opt => opt.MapFrom(v => v.ButtonStyle.Deeplink))
                    .ForMember(x => x.ButtonText, opt => opt.MapFrom(v => v.ButtonStyle.Text));

                // Top-level map for the config response; its two collections reuse the Product and
                // Popup maps above element by element.
                c.CreateMap<Rpc.ConfigResponse, ProductsResponse>()
                    .ForMember(x => x.Products, opt => opt.MapFrom(v => v.Products))
                    .ForMember(x => x.Popups, opt => opt.MapFrom(v => v.Popups));
            });

            Mapper = Config.CreateMapper();
            // Throws if any destination member is neither mapped nor ignored; inside a static
            // constructor this surfaces as a TypeInitializationException on first access.
            Mapper.ConfigurationProvider.AssertConfigurationIsValid();
        }

        /// <summary>
        /// Created once from Config and shared by all callers of this class.
        /// </summary>
        public static IMapper Mapper { get; }
        public static MapperConfiguration Config { get; }
    }
}
