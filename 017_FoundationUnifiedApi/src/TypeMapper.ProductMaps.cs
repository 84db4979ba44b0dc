using System;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Serialization;
using Foundation.UnifiedApi.Rpc;
using ConfigResponse = Foundation.UnifiedApi.Rpc.ConfigResponse;
using Package = Foundation.Common.Rpc.Subscription.Package;
using Product = Foundation.Common.Rpc.Subscription.Product;

namespace Foundation.UnifiedApi
{
    internal static partial class TypeMapper
    {
        private static void CreateBundleApplicationMap(AutoMapper.IProfileExpression target) => target.CreateMap<Rpc.BundleConfig.Types.BundleApplication, BundleApplication>().ForMember(x => x.Id, y => y.MapFrom(x => x.Id)).ForMember(x => x.Title, y => y.MapFrom(x => x.Title)).ForMember(x => x.Description, y => y.MapFrom(x => x.Description)).ForMember(x => x.Deeplink, y => y.MapFrom(x => x.Deeplink)).ForMember(x => x.ReportingId, y => y.MapFrom(x => x.ReportingId)).ForMember(x => x.IsNew, y => y.MapFrom(x => x.IsNew)).ForMember(x => x.IsRedeemed, y => y.MapFrom(x => x.IsRedeemed)).ForMember(x => x.RedeemUrl, y => y.MapFrom(x => x.RedeemUrl)).ForMember(x => x.PricePerMonth, y => y.MapFrom(x => x.PricePerMonth)).ForMember(x => x.DataContractVersion, y => y.MapFrom(x => x.DataContractVersion))
        ;

        /// <summary>
        /// ExpirationTime must be mapped by hand because its name and type (a Timestamp) differ from
        /// ExpirationDate.
        /// Other members match by name.
        /// </summary>
        private static void CreatePackageMap(AutoMapper.IProfileExpression target) => target.CreateMap<Rpc.Package, Package>().ForMember(x => x.ExpirationDate, y => y.MapFrom(x => x.ExpirationTime == null ? default(DateTime) : TimestampToDateTime(x.ExpirationTime))).ForMember(x => x.DataContractVersion, y => y.MapFrom(x => x.DataContractVersion));

        /// <summary>
        /// MemberList.None keeps configuration validation from flagging unmapped members on the
        /// forward map. The ForMember and ForPath calls after ReverseMap apply only to the reverse
        /// direction, backend product to Product. ForPath builds the nested Duration, so
        /// DurationDays "30" gives Duration.Days 30, and DurationUnit Year with DurationUnitsNum 1
        /// gives Duration.Months 12 (the months the subscription screen picks its plans by).
        /// </summary>
        private static void CreateProductMap(AutoMapper.IProfileExpression target) => target.CreateMap<Product, ConfigResponse.Types.Product>(AutoMapper.MemberList.None).ReverseMap().ForMember(x => x.DataContractVersion, y => y.UseDestinationValue()).ForMember(x => x.LinkToWeb, y => y.MapFrom(x => x.LinkToWeb)).ForPath(x => x.Duration.Days, y => y.MapFrom(x => String.IsNullOrEmpty(x.DurationDays) ? 0 : Int32.Parse(x.DurationDays, System.Globalization.CultureInfo.InvariantCulture))).ForPath(x => x.Duration.Months, y => y.MapFrom(x => (int)x.DurationUnitsNum * (x.DurationUnit == ConfigResponse.Types.Product.Types.DurationUnit.Year ? 12 : x.DurationUnit == ConfigResponse.Types.Product.Types.DurationUnit.Month ? 1 : 0)));

        /// <summary>
        /// UpsellType needs an explicit source because it is named Type on UpsellData.
        /// </summary>
        private static void CreateUpsellProductMap(AutoMapper.IProfileExpression target) => target.CreateMap<UpsellData, UpsellProduct>().ForMember(x => x.UpsellType, y => y.MapFrom(x => x.Type)).ForMember(x => x.Months, y => y.MapFrom(x => x.Months));
    }
}
