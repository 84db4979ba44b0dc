namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// The upsell kinds; unknown ones are Undefined.
    /// </summary>
    public enum UpsellType
    {
        Undefined = 0
    }

    /// <summary>
    /// The purchase outcomes, numbered as the backend numbers them.
    /// </summary>
    public enum PurchaseError
    {
        Undefined = 0,
        Success = 1,
        Decline = 2,
        DeclineSecondOptin = 3,
        AddressRequested = 4,
        Error = 5,
        NoPlan = 6,
        PlanNotFound = 7,
        NoCcData = 8,
        BadEmail = 9,
        BadCcNum = 10,
        BadCcCvn = 11,
        BadCcHolderName = 12,
        BadCcExpYear = 13,
        BadCcExpMonth = 14,
        RestrictedCountry = 15,
        BadZip = 16
    }

    /// <summary>
    /// Why a payment was declined; the backend gives the number, None when it gives none.
    /// </summary>
    public enum PurchaseDeclineReason
    {
        None = 0
    }
}
