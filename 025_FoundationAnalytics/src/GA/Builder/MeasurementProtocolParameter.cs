/*
 * Names the Measurement Protocol fields a hit can carry. The members are grouped by area, with
 * each group headed by a comment: general, user, session, traffic source, system info, hit,
 * content, app, event, e-commerce, social, user timing, page timing, exception, custom variables
 * and experiments.
 */
namespace Foundation.Analytics.GA.Builder;

/// <summary>
/// No member has an explicit value, so each takes its position counting from zero: ProtocolVersion
/// is 0, TrackingID 1, AnonymizeIP 2. Inserting or reordering a member shifts the number of every
/// member after it, which matters wherever numeric values are stored or compared.
/// </summary>
public enum MeasurementProtocolParameter
{
    /***************************
     * GENERAL
     ***************************/
    ProtocolVersion,
    TrackingID,
    AnonymizeIP,
    DataSource,
    QueueTime,
    CacheBuster,

    /****************************
     * USER
     ***************************/
    ClientID,
    UserID,

    /***************************
     * SESSION
     ***************************/
    SessionControl,
    IPOverride,
    UserAgentOverride,
    GeographicalOverride,

    /***************************
     * TRAFFIC SOURCE
     ***************************/
    CampaignName,
    CampaignSource,
    CampaignMedium,
    CampaignKeyword,
    CampaignContent,
    CampaignID,
    GoogleAdsID,
    GoogleDisplayAdsID,

    /***************************
     * SYSTEM INFO
     ***************************/
    ScreenResolution,
    ViewportSize,
    DocumentEncoding,
    ScreenColors,
    UserLanguage,
    JavaEnabled,
    FlashVersion,

    /***************************
     * HIT
     ***************************/
    HitType,
    /// <summary>
    /// The member named HitType matches the HitType enum in this namespace, so code outside this
    /// enum reaches the member as MeasurementProtocolParameter.HitType.
    /// </summary>
    NonInteractionHit,

    /***************************
     * CONTENT INFORMATION
     ***************************/
    DocumentLocationUrl,
    DocumentHostName,
    DocumentPath,
    DocumentTitle,
    ScreenName,
    /// <summary>
    /// The content groups are consecutive, so ContentGroupN equals ContentGroup1 + (N - 1). For
    /// example, ContentGroup3 is ContentGroup1 + 2.
    /// </summary>
    ContentGroup1,
    ContentGroup2,
    ContentGroup3,
    ContentGroup4,
    ContentGroup5,
    LinkID,

    /***************************
     * APP TRACKING
     ***************************/
    ApplicationName,
    ApplicationID,
    ApplicationVersion,
    ApplicationInstallerID,

    /***************************
     * EVENT TRACKING
     ***************************/
    EventCategory,
    EventAction,
    EventLabel,
    EventValue,

    /***************************
     * E-COMMERCE TRACKING
     ***************************/
    TransactionID,
    TransactionAffiliation,
    TransactionRevenue,
    TransactionShipping,
    TransactionTax,
    /// <summary>
    /// Item members follow the transaction members in one group. IAnalyticsHitFactory.Item takes a
    /// transaction id as well as an item name.
    /// </summary>
    ItemName,
    ItemPrice,
    ItemQuantity,
    ItemCode,
    ItemCategory,

    /***************************
     * SOCIAL INTERACTIONS
     ***************************/
    SocialNetwork,
    SocialAction,
    SocialActionTarget,

    /***************************
     * USER TIMING
     ***************************/
    UserTimingCategory,
    UserTimingVariableName,
    UserTimingTime,
    UserTimingLabel,

    /***************************
     * PAGE TIMING
     ***************************/
    PageLoadTime,
    DnsTime,
    PageDownloadTime,
    RedirectResponseTime,
    TcpConnectTime,
    ServerResponseTime,
    DomInteractiveTime,
    ContentLoadTime,

    /***************************
     * EXCEPTION TRACKING
     ***************************/
    ExceptionDescription,
    IsExceptionFatal,

    /***************************
     * CUSTOM VARIABLES
     ***************************/
    CustomDimension1,
    /// <summary>
    /// The twenty dimensions are consecutive, so CustomDimension1 + 4 is CustomDimension5.
    /// CustomMetric1 follows CustomDimension20 directly, so an offset past 19 lands in the metrics.
    /// </summary>
    CustomDimension2,
    CustomDimension3,
    CustomDimension4,
    CustomDimension5,
    CustomDimension6,
    CustomDimension7,
    CustomDimension8,
    CustomDimension9,
    CustomDimension10,
    CustomDimension11,
    CustomDimension12,
    CustomDimension13,
    CustomDimension14,
    CustomDimension15,
    CustomDimension16,
    CustomDimension17,
    CustomDimension18,
    CustomDimension19,
    CustomDimension20,
    /// <summary>
    /// CustomMetric1 + 19 is CustomMetric20. One step further reaches ExperimentID.
    /// </summary>
    CustomMetric1,
    CustomMetric2,
    CustomMetric3,
    CustomMetric4,
    CustomMetric5,
    CustomMetric6,
    CustomMetric7,
    CustomMetric8,
    CustomMetric9,
    CustomMetric10,
    CustomMetric11,
    CustomMetric12,
    CustomMetric13,
    CustomMetric14,
    CustomMetric15,
    CustomMetric16,
    CustomMetric17,
    CustomMetric18,
    CustomMetric19,
    CustomMetric20,

    /***************************
     * EXPERIMENTS
     ***************************/
    ExperimentID,
    /// <summary>
    /// This is the last member, so appending new members after it leaves every existing number
    /// unchanged.
    /// </summary>
    ExperimentVariant
}
