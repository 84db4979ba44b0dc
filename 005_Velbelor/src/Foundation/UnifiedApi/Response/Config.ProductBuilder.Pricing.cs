/*
 * Builds the Product message nested in Config, a protocol buffers message, covering the vendor
 * plan id, the duration and the price text fields. Each field is a pair of members on the held
 * Product: a has-flag and a value, and the builder writes both directly. Every Set and Clear
 * method calls PrepareBuilder before it touches result. A Set raises the flag and stores the
 * value, and a Clear lowers the flag and restores the field's default. Property setters route
 * through the matching Set method, and every Set and Clear returns the builder, so calls can be
 * chained.
 */
using pb = global::Google.ProtocolBuffers;

namespace Foundation.UnifiedApi.Response
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Config : pb::GeneratedMessage<Config, Config.Builder>
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed partial class Product : pb::GeneratedMessage<Product, Product.Builder>
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CLSCompliant(false)]
                public sealed partial class Builder : pb::GeneratedBuilder<Product, Builder>
                {
                    /// <summary>
                    /// The Product being filled in, shared by every accessor in this part. Reads go
                    /// through its public getters, but writes go straight to its has-flags and
                    /// backing fields. Each writer must therefore update a flag and its value
                    /// together, as the methods here do, or Has and the value would disagree.
                    /// </summary>
                    private Product result;
            
                    /// <summary>
                    /// Stores a plan id and marks it present. A value of 0 still sets the flag, so
                    /// the result differs from a cleared field even though the stored number is the
                    /// same.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    [global::System.CLSCompliant(false)]
                    public Builder SetVendorPlanId(uint value)
                    {                        
                        // Runs before any write to result. Writing to result without this call
                        // would skip whatever preparation the builder needs before it can change
                        // the message.
                        PrepareBuilder();
                        result.hasVendorPlanId = true;
                        result.vendorPlanId_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Marks the plan id absent and zeroes the stored number. After
                    /// SetVendorPlanId(7) followed by this call, the flag is false and the value is
                    /// 0.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearVendorPlanId()
                    {
                        PrepareBuilder();
                        result.hasVendorPlanId = false;
                        // Resets to 0, the uint default, so a later read of the value through the
                        // message matches an id that was never set.
                        result.vendorPlanId_ = 0;
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Reports whether a duration unit was set on this builder. This flag, not the
                    /// value, tells a set DAY apart from the default DAY left by ClearDurationUnit.
                    /// </summary>
                    public bool HasDurationUnit {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasDurationUnit; }
                    }
                    /// <summary>
                    /// Reads through result's own getter. The setter calls SetDurationUnit, so
                    /// assigning the property also raises the has-flag.
                    /// </summary>
                    public global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit DurationUnit {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.DurationUnit; }
                        // Routes through SetDurationUnit so property assignment and method call
                        // share one code path.
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetDurationUnit(value); }
                    }
                    /// <summary>
                    /// Enum values pass straight through with no range check. Any DurationUnit
                    /// value, including one outside the named members, is stored as given.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetDurationUnit(global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit value) {
                        PrepareBuilder();
                        result.hasDurationUnit = true;
                        result.durationUnit_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Lowers the flag and puts the unit back to DAY. A cleared unit therefore
                    /// reads as DAY, and only HasDurationUnit shows that it was unset.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearDurationUnit() {
                        PrepareBuilder();
                        result.hasDurationUnit = false;
                        // DAY is the value a cleared field holds; it must match what an unset
                        // message reports so reads stay the same before and after a clear.
                        result.durationUnit_ = global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit.DAY;
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// True only after SetDurationUnitsNum, or after assigning the property, with
                    /// no clear since then.
                    /// </summary>
                    public bool HasDurationUnitsNum {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasDurationUnitsNum; }
                    }
                    /// <summary>
                    /// Marked CLSCompliant(false) because the property type is uint, which is not
                    /// part of the Common Language Specification.
                    /// </summary>
                    [global::System.CLSCompliant(false)]
                    public uint DurationUnitsNum {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.DurationUnitsNum; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetDurationUnitsNum(value); }
                    }
                    /// <summary>
                    /// Stores the count of duration units as given, with no lower or upper bound.
                    /// Calling SetDurationUnitsNum(0) leaves Has true with value 0, unlike a clear.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    [global::System.CLSCompliant(false)]
                    public Builder SetDurationUnitsNum(uint value) {
                        PrepareBuilder();
                        result.hasDurationUnitsNum = true;
                        result.durationUnitsNum_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Lowers the flag and resets the count to 0. The value then matches
                    /// SetDurationUnitsNum(0), and HasDurationUnitsNum is the only difference.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearDurationUnitsNum() {
                        PrepareBuilder();
                        result.hasDurationUnitsNum = false;
                        // Zero keeps a cleared count equal to the uint default seen on a fresh
                        // message.
                        result.durationUnitsNum_ = 0;
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Separate from the string value, because an empty currency can be either set
                    /// or unset and only this flag tells them apart.
                    /// </summary>
                    public bool HasCurrency {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasCurrency; }
                    }
                    /// <summary>
                    /// Reads through result. Assigning null goes through SetCurrency and throws
                    /// there, so the property cannot store null.
                    /// </summary>
                    public string Currency {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.Currency; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetCurrency(value); }
                    }
                    /// <summary>
                    /// Rejects null before any change is made. Any other string is kept verbatim,
                    /// with no format or length check; SetCurrency("") marks the field present with
                    /// an empty value.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetCurrency(string value) {
                        // Runs before PrepareBuilder, so a null argument leaves result and its
                        // flags exactly as they were.
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasCurrency = true;
                        result.currency_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Lowers the flag and stores the empty string. The getter then returns ""
                    /// rather than null.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearCurrency() {
                        PrepareBuilder();
                        result.hasCurrency = false;
                        // The empty string is the default for every string field in this builder.
                        // Each string Clear writes it, so readers never see null.
                        result.currency_ = "";
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Tracks PriceTotal on its own flag; setting PriceTotalRaw or any other price
                    /// field leaves this flag unchanged.
                    /// </summary>
                    public bool HasPriceTotal {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasPriceTotal; }
                    }
                    /// <summary>
                    /// Getter and setter mirror Currency: reads go through result, and writes pass
                    /// through SetPriceTotal and its null check.
                    /// </summary>
                    public string PriceTotal {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.PriceTotal; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetPriceTotal(value); }
                    }
                    /// <summary>
                    /// The total is kept as text, exactly as passed. Nothing is parsed or rounded,
                    /// so "12.50" and "12.5" stay distinct.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPriceTotal(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasPriceTotal = true;
                        result.priceTotal_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Clearing the total leaves PriceTotalRaw and the other price fields as they
                    /// were.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearPriceTotal() {
                        PrepareBuilder();
                        result.hasPriceTotal = false;
                        result.priceTotal_ = "";
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Independent of HasPriceTotal. A builder may carry a monthly price without a
                    /// total, or the reverse.
                    /// </summary>
                    public bool HasPricePerMonth {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasPricePerMonth; }
                    }
                    /// <summary>
                    /// Assignment goes through SetPricePerMonth, so null is refused here as well.
                    /// </summary>
                    public string PricePerMonth {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.PricePerMonth; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetPricePerMonth(value); }
                    }
                    /// <summary>
                    /// Stores the monthly price text without checking it against PriceTotal or the
                    /// duration fields. No value is derived from another in this builder.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPricePerMonth(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasPricePerMonth = true;
                        result.pricePerMonth_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Lowers the flag and resets to "". Other fields keep their state.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearPricePerMonth() {
                        PrepareBuilder();
                        result.hasPricePerMonth = false;
                        result.pricePerMonth_ = "";
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// The Raw field has its own flag. A builder can hold PriceTotalRaw without
                    /// PriceTotal, or with a different text.
                    /// </summary>
                    public bool HasPriceTotalRaw {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasPriceTotalRaw; }
                    }
                    /// <summary>
                    /// Reads and writes mirror PriceTotal but touch only the Raw backing field.
                    /// </summary>
                    public string PriceTotalRaw {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.PriceTotalRaw; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetPriceTotalRaw(value); }
                    }
                    /// <summary>
                    /// Same null check and storage as SetPriceTotal, applied to the separate Raw
                    /// field. Neither setter copies into the other.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPriceTotalRaw(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasPriceTotalRaw = true;
                        result.priceTotalRaw_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Resets only the Raw field; PriceTotal keeps its flag and value.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearPriceTotalRaw() {
                        PrepareBuilder();
                        result.hasPriceTotalRaw = false;
                        result.priceTotalRaw_ = "";
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Flag for the Raw monthly field, kept apart from HasPricePerMonth.
                    /// </summary>
                    public bool HasPricePerMonthRaw {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasPricePerMonthRaw; }
                    }
                    /// <summary>
                    /// Property assignment passes through SetPricePerMonthRaw and its null check.
                    /// </summary>
                    public string PricePerMonthRaw {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.PricePerMonthRaw; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetPricePerMonthRaw(value); }
                    }
                    /// <summary>
                    /// Stores the text verbatim after refusing null. No conversion links it to
                    /// PricePerMonth.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPricePerMonthRaw(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasPricePerMonthRaw = true;
                        result.pricePerMonthRaw_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Lowers the flag and restores "", leaving PricePerMonth untouched.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearPricePerMonthRaw() {
                        PrepareBuilder();
                        result.hasPricePerMonthRaw = false;
                        result.pricePerMonthRaw_ = "";
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Set only by SetSavePercent or assignment to SavePercent, and lowered only by
                    /// ClearSavePercent.
                    /// </summary>
                    public bool HasSavePercent {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasSavePercent; }
                    }
                    /// <summary>
                    /// The percentage is a string, not a number, so reads return exactly what was
                    /// stored.
                    /// </summary>
                    public string SavePercent {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.SavePercent; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetSavePercent(value); }
                    }
                    /// <summary>
                    /// Accepts any non-null text, including values such as "abc" or "-5". No range
                    /// from 0 to 100 is enforced.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetSavePercent(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasSavePercent = true;
                        result.savePercent_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Resets to "" with the flag lowered. An empty percentage that was set keeps
                    /// Has true, while a cleared one does not.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearSavePercent() {
                        PrepareBuilder();
                        result.hasSavePercent = false;
                        result.savePercent_ = "";
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Flag kept apart from HasSavePercent; the two percentage fields never share
                    /// state.
                    /// </summary>
                    public bool HasDiscountPercent {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasDiscountPercent; }
                    }
                    /// <summary>
                    /// Reads through result. Writes go through SetDiscountPercent, so they get the
                    /// null check and the flag update.
                    /// </summary>
                    public string DiscountPercent {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.DiscountPercent; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetDiscountPercent(value); }
                    }
                    /// <summary>
                    /// Stores the discount text unchecked except for null. It is not computed from
                    /// OldPriceTotal and PriceTotal or compared with them.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetDiscountPercent(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasDiscountPercent = true;
                        result.discountPercent_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Clears only the discount. SavePercent and the price fields are left as they
                    /// were.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearDiscountPercent() {
                        PrepareBuilder();
                        result.hasDiscountPercent = false;
                        result.discountPercent_ = "";
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Presence flag for the old total, independent of HasPriceTotal.
                    /// </summary>
                    public bool HasOldPriceTotal {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasOldPriceTotal; }
                    }
                    /// <summary>
                    /// Assignment routes to SetOldPriceTotal; reads go through the message getter.
                    /// </summary>
                    public string OldPriceTotal {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.OldPriceTotal; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetOldPriceTotal(value); }
                    }
                    /// <summary>
                    /// Stores the old total text as given after the null check. Nothing requires it
                    /// to exceed PriceTotal.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetOldPriceTotal(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasOldPriceTotal = true;
                        result.oldPriceTotal_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Lowers the flag and restores "", so an unset old total reads as empty text.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearOldPriceTotal() {
                        PrepareBuilder();
                        result.hasOldPriceTotal = false;
                        result.oldPriceTotal_ = "";
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Flag for the Raw old total, separate from HasOldPriceTotal.
                    /// </summary>
                    public bool HasOldPriceTotalRaw {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasOldPriceTotalRaw; }
                    }
                    /// <summary>
                    /// Reads through result and writes through SetOldPriceTotalRaw.
                    /// </summary>
                    public string OldPriceTotalRaw {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.OldPriceTotalRaw; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetOldPriceTotalRaw(value); }
                    }
                    /// <summary>
                    /// Null is refused before PrepareBuilder runs. Any other string is stored
                    /// verbatim in the Raw field only.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetOldPriceTotalRaw(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasOldPriceTotalRaw = true;
                        result.oldPriceTotalRaw_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Resets only the Raw old total; OldPriceTotal keeps its state.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearOldPriceTotalRaw() {
                        PrepareBuilder();
                        result.hasOldPriceTotalRaw = false;
                        result.oldPriceTotalRaw_ = "";
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// True once an old monthly price was stored and not cleared since.
                    /// </summary>
                    public bool HasOldPricePerMonth {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.hasOldPricePerMonth; }
                    }
                    /// <summary>
                    /// Reads return result's value, which is "" when the field was never set or has
                    /// been cleared.
                    /// </summary>
                    public string OldPricePerMonth {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.OldPricePerMonth; }
                        // Assignment delegates to SetOldPricePerMonth, so the null check and flag
                        // update happen there rather than in the property.
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        set { SetOldPricePerMonth(value); }
                    }
                }
            }
        }
    }
}
