/*
 * Registers AutoMapper maps that turn RPC configuration, time-range and payment-card messages into
 * their subscription-side types. Each method adds its maps to the profile passed in, and the
 * top-level maps rely on the nested maps registered beside them for their member types.
 */
namespace Foundation.UnifiedApi
{
  using AutoMapper;
  using Foundation.Common.Rpc.Subscription;
  using Foundation.UnifiedApi.Rpc;
  using AddOnRpc = Foundation.Common.Rpc.Subscription;

  /// <summary>
  /// Implements mapping between RPC messages and
  /// their subscription counterparts.
  /// </summary>
  internal static partial class TypeMapper
  {
    static void RegisterConfiguration(IProfileExpression e)
    {
      e.CreateMap<ConfigResponse.Types.CreditCardConfig, Foundation.Common.Rpc.Subscription.CardPaymentHint>();
      // Element map used when FeatureHint.Experiments is filled from the ConfigWindows experiment
      // collection.
      e.CreateMap<KeyValue, AddOnRpc.Experiment>();
      e.CreateMap<ConfigWindows, AddOnRpc.FeatureHint>()
        .ForMember(hint => hint.Experiments, x => x.MapFrom(src => src.Experiments));
      // UseDestinationValue keeps the version and timestamp already on the target, so mapping into
      // an existing SubscriptionConfiguration leaves them as they were instead of taking values
      // from the response.
      e.CreateMap<ConfigResponse, SubscriptionConfiguration>()
        .ForMember(config => config.CardPaymentHint, x => x.MapFrom(src => src.CreditCardConfig))
        .ForMember(config => config.FeatureHint, x => x.MapFrom(hint => hint.ConfigWindows))
        .ForMember(config => config.ChatUrl, x => x.MapFrom(src => src.ChatUrl))
        .ForMember(config => config.DataContractVersion, x => x.UseDestinationValue())
        .ForMember(config => config.DataContractTimestamp, x => x.UseDestinationValue());
    }

    static void RegisterSubscriptionPeriod(IProfileExpression e)
    {
      // Start and End are each mapped from the member of the same name.
      e.CreateMap<TimeRange, AddOnRpc.SubscriptionPeriod>()
      .ForMember(period => period.Start, x => x.MapFrom(range => range.Start))
      .ForMember(period => period.End, x => x.MapFrom(range => range.End));
    }

    static void RegisterCreditCard(IProfileExpression e)
    {
      // The whole PostalAddress is the source for Address_, so AutoMapper needs a map from
      // PostalAddress to that member's type to fill it.
      e.CreateMap<PostalAddress, CreditCard.Types.Address>()
      .ForMember(full => full.Address_, x => x.MapFrom(src => src));
      // Members whose names differ are mapped explicitly: Cvc goes to Cvn, and ExpiryMonth and
      // ExpiryYear go to the Expiration pair.
      e.CreateMap<PaymentCard, CreditCard>()
      .ForMember(card => card.Cvn, x => x.MapFrom(src => src.Cvc))
      .ForMember(card => card.ExpirationMonth, x => x.MapFrom(src => src.ExpiryMonth))
      .ForMember(card => card.ExpirationYear, x => x.MapFrom(src => src.ExpiryYear))
      .ForMember(card => card.HolderName, x => x.MapFrom(src => src.HolderName))
      .ForMember(card => card.FirstName, x => x.MapFrom(src => src.FirstName))
      .ForMember(card => card.LastName, x => x.MapFrom(src => src.LastName));
    }
  }
}
