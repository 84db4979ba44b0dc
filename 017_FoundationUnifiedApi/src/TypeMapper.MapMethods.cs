/*
 * Converts between the RPC message types and the backend and subscription models using AutoMapper.
 * Each method builds its own MapperConfiguration on every call, so no mapping state is shared
 * between calls. The config-response mapping registers maps for the nested product, payment,
 * upsell and feature types in one configuration, so AutoMapper can use them for the members and
 * collections of the top-level response. The card mapping calls the address mapping from an
 * AfterMap step and wraps the result in a payment account.
 */
namespace Foundation.UnifiedApi
{
    using System;
    using System.Linq;

    using AutoMapper;

    using Foundation.Common.Rpc;
    using Foundation.Common.Rpc.Subscription;
    using Foundation.UnifiedApi.Rpc;

    using SignInMethod = Foundation.Common.Rpc.Subscription.SignInMethod;
    using UpsellType = Foundation.Common.Rpc.Subscription.UpsellType;
    using Experiment = Foundation.Common.Rpc.Subscription.Experiment;
    using ConfigWindows = Foundation.UnifiedApi.Rpc.ConfigWindows;
    using KeyValue = Foundation.UnifiedApi.Rpc.KeyValue;
    using Timestamp = Google.Protobuf.WellKnownTypes.Timestamp;

    internal static partial class TypeMapper
    {
        #region  Static methods

        internal static Foundation.Backend.Common.Activations.Activation Map(Foundation.UnifiedApi.Rpc.Activation src)
        {
            // The map relies only on AutoMapper's name matching, so a member whose name differs
            // between the two Activation types is not copied.
            MapperConfiguration mapper = new MapperConfiguration(cfg => cfg.CreateMap<Foundation.UnifiedApi.Rpc.Activation, Foundation.Backend.Common.Activations.Activation>());
            return mapper.CreateMapper().Map<Foundation.UnifiedApi.Rpc.Activation, Foundation.Backend.Common.Activations.Activation>(src);
        }

        internal static Foundation.UnifiedApi.Rpc.Activation Map(Foundation.Backend.Common.Activations.Activation src)
        {
            MapperConfiguration mapper = new MapperConfiguration(cfg => cfg.CreateMap<Foundation.Backend.Common.Activations.Activation, Foundation.UnifiedApi.Rpc.Activation>());
            return mapper.CreateMapper().Map<Foundation.Backend.Common.Activations.Activation, Foundation.UnifiedApi.Rpc.Activation>(src);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null response before any mapper is built.
        /// </summary>
        internal static SubscriptionConfiguration Map(ConfigResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            IMapper mapper = new MapperConfiguration(cfg =>
                                    {
                                        // Product.DurationDays arrives as a string and is parsed
                                        // with the invariant culture. For example, "30" gives 30,
                                        // and a null or empty string gives 0. Text that is not a
                                        // number makes Int32.Parse throw a FormatException.
                                        cfg.CreateMap<ConfigResponse.Types.Product, Common.Rpc.Subscription.Product>()
                                           .ForPath(x => x.DurationDays, opt => opt.MapFrom(src => String.IsNullOrEmpty(src.DurationDays) ? 0 : Int32.Parse(src.DurationDays, System.Globalization.CultureInfo.InvariantCulture)));

                                        cfg.CreateMap<ConfigResponse.Types.PaymentMethod, Common.Rpc.Subscription.PaymentMethod>();

                                        cfg.CreateMap<ConfigResponse.Types.PromoCode, Common.Rpc.Subscription.PromoCode>();

                                        cfg.CreateMap<ConfigResponse.Types.CreditCardConfig, CardPaymentHint>();

                                        cfg.CreateMap<ConfigResponse.Types.UpsellProductsAndPaymentConfig, UpsellProductsAndPayment>();

                                        // SelmeroType takes the upsell's Type, which name matching
                                        // alone would not pair.
                                        cfg.CreateMap<UpsellData, UpsellProduct>()
                                           .ForMember(x => x.SelmeroType, x => x.MapFrom(src => src.Type))
                                           .ForMember(x => x.DurationMonths, x => x.MapFrom(src => src.DurationMonths));

                                        // Each entry of the Experiments key/value collection
                                        // becomes an Experiment with the same Key and Value, and
                                        // the results are collected into an array.
                                        cfg.CreateMap<ConfigWindows, FeatureHint>()
                                           .ForMember(x => x.Experiments, x => x.MapFrom(y => y.Experiments.Select(kv => new Experiment
                                           {
                                               Key = kv.Key,
                                               Value = kv.Value
                                           }).ToArray()));

                                        // A non-empty ChatUrl must be an absolute URI, or the Uri
                                        // constructor throws. An empty one maps to null.
                                        // LastLoginTime and LastLoginCount are ignored, so they
                                        // keep whatever value a new SubscriptionConfiguration
                                        // gives them.
                                        cfg.CreateMap<ConfigResponse, SubscriptionConfiguration>()
                                           .ForMember(x => x.ChatUrl, opt => opt.MapFrom(src => String.IsNullOrEmpty(src.ChatUrl) ? null : new Uri(src.ChatUrl)))
                                           .ForMember(x => x.LastLoginTime, opt => opt.Ignore())
                                           .ForMember(x => x.LastLoginCount, opt => opt.Ignore())
                                           .ForMember(x => x.CardPaymentHint, opt => opt.MapFrom(src => src.CreditCardConfig))
                                           .ForMember(x => x.ExperimentalFeaturesHint, opt => opt.MapFrom(src => src.ConfigWindows));
                                    }).CreateMapper();

            SubscriptionConfiguration result = mapper.Map<ConfigResponse, SubscriptionConfiguration>(response);

            return result;
        }

        /// <summary>
        /// A missing Start or End Timestamp widens the period to DateTime.MinValue or
        /// DateTime.MaxValue, so a range with no End stays open-ended. Present Timestamps are
        /// converted with ToDateTime.
        /// </summary>
        internal static Foundation.Common.Rpc.Subscription.SubscriptionPeriod Map(Foundation.UnifiedApi.Rpc.TimeRange timeRange)
        {
            if (timeRange == null)
            {
                throw new ArgumentNullException("timeRange");
            }

            MapperConfiguration mapper = new MapperConfiguration(cfg => cfg
                                    .CreateMap<Foundation.UnifiedApi.Rpc.TimeRange, Foundation.Common.Rpc.Subscription.SubscriptionPeriod>()
                                    .ForMember(x => x.Start, opt => opt.MapFrom(src => (src.Start != null) ? src.Start.ToDateTime() : DateTime.MinValue))
                                    .ForMember(x => x.End, opt => opt.MapFrom(src => (src.End != null) ? src.End.ToDateTime() : DateTime.MaxValue)));

            return mapper.CreateMapper().Map<Foundation.UnifiedApi.Rpc.TimeRange, Foundation.Common.Rpc.Subscription.SubscriptionPeriod>(timeRange);
        }

        /// <summary>
        /// Builds a credit-card payment account from a PaymentCard. Csc goes to Cvc, and only the
        /// Month of GoodThru goes to ExpirationMonth. Status is always set to Mapped.
        /// </summary>
        private static PaymentAccount Map(PaymentCard card)
        {
            MapperConfiguration mapper = new MapperConfiguration(cfg => cfg
                            .CreateMap<PaymentCard, Rpc.CreditCard>()
                            .ForMember(x => x.Cvc, opt => opt.MapFrom(src => src.Csc))
                            .ForMember(x => x.ExpirationMonth, opt => opt.MapFrom(src => src.GoodThru.Month))
                            .ForMember(x => x.Number, opt => opt.MapFrom(src => src.Number))
                            .ForMember(x => x.PaymentSystem, opt => opt.MapFrom(src => src.PaymentSystem))
                            .ForMember(x => x.Status, opt => opt.MapFrom(src => Rpc.CreditCard.Types.Status.Mapped))
                            .ForMember(x => x.CardHolder, opt => opt.MapFrom(src => src.CardHolder))
                            .AfterMap((src, dest) => dest.CardholderAddress = Map(src.CardholderAddress))
                            );
            Rpc.CreditCard cardModel = mapper.CreateMapper().Map<PaymentCard, Rpc.CreditCard>(card);
            // The account is always marked as a credit card and as the default.
            return new PaymentAccount { CreditCard = cardModel, PaymentType = Rpc.PaymentAccount.Types.Type.CreditCard, IsDefault = true };
        }

        private static Rpc.CreditCard.Types.Address Map(PostalAddress src)
        {
            // The destination member is named Address_, so name matching would not pair it with
            // Address. The pairing is stated here instead.
            MapperConfiguration mapper = new MapperConfiguration(cfg => cfg
                                .CreateMap<PostalAddress, Rpc.CreditCard.Types.Address>()
                                .ForMember(x => x.Address_, y => y.MapFrom(z => z.Address)));
            return mapper.CreateMapper().Map<PostalAddress, Rpc.CreditCard.Types.Address>(src);
        }

        #endregion
    }
}
