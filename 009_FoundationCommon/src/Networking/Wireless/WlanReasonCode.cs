/*
 * Gives names to numeric reason codes for wireless connection outcomes, so that a raw integer can
 * be read as a named member. The members are plain constants with no behavior. The numbers sit in
 * blocks: each block starts one above a round hexadecimal base and counts up by one, so codes from
 * different blocks never overlap.
 */
namespace Foundation.Common.Networking.Wireless;

/// <summary>
/// Not marked with Flags, so values must be compared whole; OR-ing two members usually gives a
/// number that is no member at all. Casting an unlisted int to this type still succeeds but matches
/// no name, so a switch over it needs a default branch.
/// </summary>
public enum WlanReasonCode
{
    /// <summary>
    /// Zero is the only value outside the blocks, and it is also what an uninitialised field of
    /// this type holds.
    /// </summary>
    Success = 0,
    /// <summary>
    /// 65537 is 0x10001, the lowest block, which has only this one member.
    /// </summary>
    Unknown = 65537,
    /// <summary>
    /// 131073 and 131074 are 0x20001 and 0x20002, a two-member block.
    /// </summary>
    NetworkNotCompatible = 131073,
    ProfileNotCompatible = 131074,
    /// <summary>
    /// 163841 is 0x28001, and this block runs without gaps to 163857 (0x28011), seventeen members.
    /// </summary>
    NoAutoConnection = 163841,
    NotVisible = 163842,
    GPDenied = 163843,
    UserDenied = 163844,
    BssTypeNotAllowed = 163845,
    InFailedList = 163846,
    InBlockedList = 163847,
    SsidListTooLong = 163848,
    ConnectCallFail = 163849,
    ScanCallFail = 163850,
    NetworkNotAvailable = 163851,
    ProfileChangedOrDeleted = 163852,
    KeyMismatch = 163853,
    UserNotRespond = 163854,
    APProfileNotAllowedForClient = 163855,
    APProfileNotAllowed = 163856,
    Hotspot2ProfileDenied = 163857,
    /// <summary>
    /// 196609 is 0x30001, and this block ends at 196613.
    /// </summary>
    UnsupportedSecuritySetByOs = 196609,
    UnsupportedSecuritySet = 196610,
    BssTypeUnmatch = 196611,
    PhyTypeUnmatch = 196612,
    DatarateUnmatch = 196613,
    /// <summary>
    /// 229377 is 0x38001, and this block runs to 229395, nineteen members.
    /// </summary>
    UserCancelled = 229377,
    AssociationFailure = 229378,
    AssociationTimeout = 229379,
    PreSecurityFailure = 229380,
    StartSecurityFailure = 229381,
    SecurityFailure = 229382,
    SecurityTimeout = 229383,
    RoamingFailure = 229384,
    RoamingSecurityFailure = 229385,
    AdhocSecurityFailure = 229386,
    DriverDisconnected = 229387,
    DriverOperationFailure = 229388,
    IHVNotAvailable = 229389,
    IHVNotResponding = 229390,
    DisconnectTimeout = 229391,
    InternalFailure = 229392,
    UIRequestTimeout = 229393,
    TooManySecurityAttempts = 229394,
    APStartingFailure = 229395,
    /// <summary>
    /// 262145 is 0x40001, and this block runs to 262181; at thirty-seven members it is the largest
    /// block.
    /// </summary>
    ProfileInvalidKeyIndex = 262145,
    ProfilePskPresent = 262146,
    ProfileKeyLength = 262147,
    ProfilePskLength = 262148,
    ProfileNoAuthCipherSpecified = 262149,
    ProfileTooManyAuthCipherSpecified = 262150,
    ProfileDuplicateAuthCipher = 262151,
    ProfileRawDataInvalid = 262152,
    ProfileInvalidAuthCipher = 262153,
    ProfileOneXDisabled = 262154,
    ProfileOneXEnabled = 262155,
    ProfileInvalidPmkCacheMode = 262156,
    ProfileInvalidPmkCacheSize = 262157,
    ProfileInvalidPmkCacheTtl = 262158,
    ProfileInvalidPreAuthMode = 262159,
    ProfileInvalidPreAuthThrottle = 262160,
    ProfilePreAuthOnlyEnabled = 262161,
    CapabilityNetwork = 262162,
    CapabilityNic = 262163,
    CapabilityProfile = 262164,
    CapabilityDiscovery = 262165,
    ProfilePassPhraseChar = 262166,
    ProfileKeyMaterialChar = 262167,
    ProfileWrongKeyType = 262168,
    MixedCell = 262169,
    ProfileAuthTimersInvalid = 262170,
    ProfileInvalidGKeyInterval = 262171,
    TransitionNetwork = 262172,
    ProfileKeyUnmappedChar = 262173,
    CapabilityProfileAuth = 262174,
    CapabilityProfileCipher = 262175,
    ProfileSafeMode = 262176,
    ProfileSafeModeNic = 262177,
    ProfileSafeModeNetwork = 262178,
    ProfileUnsupportedAuth = 262179,
    ProfileUnsupportedCipher = 262180,
    CapabilityMFPNetworkNic = 262181,
    /// <summary>
    /// 294913 is 0x48001, and this block runs to 294939.
    /// </summary>
    UIRequestFailure = 294913,
    AuthStartTimeout = 294914,
    AuthSuccessTimeout = 294915,
    KeyStartTimeout = 294916,
    KeySuccessTimeout = 294917,
    M3MissingKeyData = 294918,
    M3MissingIE = 294919,
    M3MissingGrpKey = 294920,
    PrimaryIEMatching = 294921,
    SecondaryIEMatching = 294922,
    NoPairwiseKey = 294923,
    G1MissingKeyData = 294924,
    G1MissingGrpKey = 294925,
    PeerIndicatedInsecure = 294926,
    NoAuthenticator = 294927,
    NicFailure = 294928,
    Cancelled = 294929,
    KeyFormat = 294930,
    DowngradeDetected = 294931,
    PskMismatchSuspected = 294932,
    ForcedFailure = 294933,
    M3TooManyRsnIE = 294934,
    M2MissingKeyData = 294935,
    M2MissingIE = 294936,
    AuthWcnCompleted = 294937,
    M3MissingMgmtGrpKey = 294938,
    G1MissingMgmtGrpKey = 294939,
    /// <summary>
    /// 524289 is 0x80001, and this last block runs to 524315 (0x8001B), so even the largest member
    /// fits easily in the int backing type.
    /// </summary>
    InvalidProfileSchema = 524289,
    ProfileMissing = 524290,
    InvalidProfileName = 524291,
    InvalidProfileType = 524292,
    InvalidPhyType = 524293,
    MSMSecurityMissing = 524294,
    IHVSecurityNotSupported = 524295,
    IHVOuiMismatch = 524296,
    IHVOuiMissing = 524297,
    IHVSettingsMissing = 524298,
    ConflictSecurity = 524299,
    SecurityMissing = 524300,
    InvalidBssType = 524301,
    InvalidAdhocConnectionMode = 524302,
    NonBroadcastSetForAdhoc = 524303,
    AutoSwitchSetForAdhoc = 524304,
    AutoSwitchSetForManualConnection = 524305,
    IHVSecurityOneXMissing = 524306,
    ProfileSsidInvalid = 524307,
    TooManySsid = 524308,
    IHVConnectivityNotSupported = 524309,
    BadMaxNumberOfClientsForAp = 524310,
    InvalidChannel = 524311,
    OperationModeNotSupported = 524312,
    AutoApProfileNotAllowed = 524313,
    AutoConnectionNotAllowed = 524314,
    Hotspot2ProfileNotAllowed = 524315
}
