/*
 * Builder members for the Product message nested in Config's Types, built on the
 * Google.ProtocolBuffers C# library. Each optional field gets a has-flag property, a value
 * property, a SetX method that marks the field present and stores the value, and a ClearX method
 * that marks it absent and restores its default. Every mutator calls PrepareBuilder before writing
 * to the hasX_ and x_ fields of CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD, while read accessors other
 * than ScreensList go through that object's public properties without preparing. String setters
 * reject null before anything is prepared or written, so a rejected call leaves the builder as it
 * was. Property setters route through the SetX methods, and mutators return the builder so calls
 * can be chained.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response {
#region Messages

  public sealed partial class Config : pb::GeneratedMessage<Config, Config.Builder> {
    #region Nested types
    public static partial class Types {

    #region Product
    public sealed partial class Product : pb::GeneratedMessage<Product, Product.Builder> {
      #region Nested types
      public sealed partial class Builder : pb::GeneratedBuilder<Product, Builder> {
        /// <summary>
        /// Stores the old monthly price and turns its has-flag on. The null check runs before
        /// PrepareBuilder, so passing null throws without preparing or changing the builder. This
        /// field is separate from OldPricePerMonthRaw: setting one leaves the other's flag and
        /// value as they were.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetOldPricePerMonth(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasOldPricePerMonth_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.oldPricePerMonth_ = value;
          return this;
        }
        /// <summary>
        /// Turns the has-flag off and puts back the empty-string default in the same step. The
        /// builder then reads as if the field had never been set, with no earlier value left in
        /// place.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearOldPricePerMonth() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasOldPricePerMonth_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.oldPricePerMonth_ = "";
          return this;
        }
        /// <summary>
        /// Only reads the flag, so it goes straight to CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD and
        /// skips PrepareBuilder.
        /// </summary>
        public bool HasOldPricePerMonthRaw {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasOldPricePerMonthRaw; }
        }
        /// <summary>
        /// The setter forwards to SetOldPricePerMonthRaw, so assigning null through the property
        /// throws just as calling the method does.
        /// </summary>
        public string OldPricePerMonthRaw {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.OldPricePerMonthRaw; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetOldPricePerMonthRaw(value); }
        }
        /// <summary>
        /// Follows the same order as SetOldPricePerMonth for the raw variant: null check first,
        /// then PrepareBuilder, then flag and value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetOldPricePerMonthRaw(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasOldPricePerMonthRaw_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.oldPricePerMonthRaw_ = value;
          return this;
        }
        /// <summary>
        /// Resets only the raw variant. OldPricePerMonth keeps its own flag and value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearOldPricePerMonthRaw() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasOldPricePerMonthRaw_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.oldPricePerMonthRaw_ = "";
          return this;
        }
        public bool HasTitle {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasTitle; }
        }
        /// <summary>
        /// Assigning through this property runs SetTitle, which includes its null check and its
        /// PrepareBuilder call.
        /// </summary>
        public string Title {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.Title; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetTitle(value); }
        }
        /// <summary>
        /// An empty string is a valid value here. SetTitle("") sets hasTitle_ to true, so an
        /// explicitly empty title stays distinguishable from a cleared one, even though both hold
        /// "".
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetTitle(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasTitle_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.title_ = value;
          return this;
        }
        /// <summary>
        /// Restores "" and turns the flag off. Compared with SetTitle(""), only the flag differs.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearTitle() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasTitle_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.title_ = "";
          return this;
        }
        public bool HasDescription {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasDescription; }
        }
        /// <summary>
        /// The setter goes through SetDescription, so null is rejected the same way as with the
        /// method.
        /// </summary>
        public string Description {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.Description; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetDescription(value); }
        }
        /// <summary>
        /// Null check, then PrepareBuilder, then flag and value. This is the same order every
        /// string setter in this builder uses.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetDescription(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasDescription_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.description_ = value;
          return this;
        }
        /// <summary>
        /// Resets description to "" with its flag off.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearDescription() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasDescription_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.description_ = "";
          return this;
        }
        public bool HasIsOptinTrial {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasIsOptinTrial; }
        }
        /// <summary>
        /// Reads through CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD. Writes go through SetIsOptinTrial.
        /// </summary>
        public bool IsOptinTrial {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.IsOptinTrial; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetIsOptinTrial(value); }
        }
        /// <summary>
        /// A bool cannot be null, so there is no null check. SetIsOptinTrial(false) still turns
        /// hasIsOptinTrial_ on, which makes an explicit false differ from a cleared field.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetIsOptinTrial(bool value) {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasIsOptinTrial_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.isOptinTrial_ = value;
          return this;
        }
        /// <summary>
        /// Leaves isOptinTrial_ false with the flag off. The stored value matches
        /// SetIsOptinTrial(false); only HasIsOptinTrial tells the two apart.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearIsOptinTrial() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasIsOptinTrial_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.isOptinTrial_ = false;
          return this;
        }
        public bool HasOptinTrialDurationUnit {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasOptinTrialDurationUnit; }
        }
        /// <summary>
        /// Property form of the duration-unit accessors. The setter runs SetOptinTrialDurationUnit.
        /// </summary>
        public Config.Types.Product.Types.DurationUnit OptinTrialDurationUnit {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.OptinTrialDurationUnit; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetOptinTrialDurationUnit(value); }
        }
        /// <summary>
        /// Enum values skip the null check. The value is stored as given, and the flag is turned
        /// on.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetOptinTrialDurationUnit(global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit value) {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasOptinTrialDurationUnit_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.optinTrialDurationUnit_ = value;
          return this;
        }
        /// <summary>
        /// The cleared default is DAY. After SetOptinTrialDurationUnit(DAY) and after
        /// ClearOptinTrialDurationUnit, the stored unit is DAY in both cases. Only
        /// HasOptinTrialDurationUnit (true versus false) shows which one happened.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearOptinTrialDurationUnit() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasOptinTrialDurationUnit_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.optinTrialDurationUnit_ = global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit.DAY;
          return this;
        }
        public bool HasOptinTrialDurationUnitsNum {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasOptinTrialDurationUnitsNum; }
        }
        /// <summary>
        /// Marked CLSCompliant(false) because uint is not a CLS-compliant type. Languages limited
        /// to CLS types may not be able to use this member.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public uint OptinTrialDurationUnitsNum {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.OptinTrialDurationUnitsNum; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetOptinTrialDurationUnitsNum(value); }
        }
        /// <summary>
        /// Stores the unsigned count and turns its flag on. For example,
        /// SetOptinTrialDurationUnit(DAY).SetOptinTrialDurationUnitsNum(7) leaves both flags true,
        /// with values DAY and 7. Each field keeps its own flag, so either one can be present
        /// without the other.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.CLSCompliant(false)]
        public Builder SetOptinTrialDurationUnitsNum(uint value) {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasOptinTrialDurationUnitsNum_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.optinTrialDurationUnitsNum_ = value;
          return this;
        }
        /// <summary>
        /// Resets the count to 0 with its flag off. An explicit SetOptinTrialDurationUnitsNum(0)
        /// stores the same 0 but leaves the flag on.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearOptinTrialDurationUnitsNum() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasOptinTrialDurationUnitsNum_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.optinTrialDurationUnitsNum_ = 0;
          return this;
        }
        public bool HasIsMostPopular {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasIsMostPopular; }
        }
        /// <summary>
        /// The setter routes through SetIsMostPopular, so PrepareBuilder runs before the write.
        /// </summary>
        public bool IsMostPopular {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.IsMostPopular; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetIsMostPopular(value); }
        }
        /// <summary>
        /// Turns the flag on whatever value is passed, including false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetIsMostPopular(bool value) {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasIsMostPopular_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.isMostPopular_ = value;
          return this;
        }
        /// <summary>
        /// Leaves false with the flag off. The stored value cannot show whether the field was set,
        /// but the flag can.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearIsMostPopular() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasIsMostPopular_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.isMostPopular_ = false;
          return this;
        }
        public bool HasIsBestPrice {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasIsBestPrice; }
        }
        /// <summary>
        /// Reads and writes through the same members as the other bool fields: getter via
        /// CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD, setter via SetIsBestPrice.
        /// </summary>
        public bool IsBestPrice {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.IsBestPrice; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetIsBestPrice(value); }
        }
        /// <summary>
        /// Turns hasIsBestPrice_ on and stores the value, after PrepareBuilder.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetIsBestPrice(bool value) {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasIsBestPrice_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.isBestPrice_ = value;
          return this;
        }
        /// <summary>
        /// Resets to false with the flag off.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearIsBestPrice() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasIsBestPrice_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.isBestPrice_ = false;
          return this;
        }
        public bool HasLinkToWeb {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasLinkToWeb; }
        }
        /// <summary>
        /// The string is kept exactly as passed. These accessors do no format checking, only the
        /// null check in SetLinkToWeb.
        /// </summary>
        public string LinkToWeb {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.LinkToWeb; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetLinkToWeb(value); }
        }
        /// <summary>
        /// Null is rejected before PrepareBuilder. Any other string, including "", is stored and
        /// marks the field present.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetLinkToWeb(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasLinkToWeb_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.linkToWeb_ = value;
          return this;
        }
        /// <summary>
        /// Restores "" with the flag off.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearLinkToWeb() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasLinkToWeb_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.linkToWeb_ = "";
          return this;
        }
        /// <summary>
        /// The returned list can be changed directly by the caller, so this getter goes through
        /// PrepareBuilder first. ScreensCount and GetScreens only read, so they skip that step.
        /// </summary>
        public pbc::IPopsicleList<string> ScreensList {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return PrepareBuilder().screens_; }
        }
        /// <summary>
        /// Repeated fields have no has-flag. An empty list gives a count of 0, and that is the only
        /// way to tell whether any screens were added.
        /// </summary>
        public int ScreensCount {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.ScreensCount; }
        }
        /// <summary>
        /// Reads one entry by zero-based index without preparing the builder. Index range checks
        /// are left to the underlying list.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetScreens(int index) {
          return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.GetScreens(index);
        }
        /// <summary>
        /// Replaces the entry at an existing index rather than appending; use AddScreens to grow
        /// the list. The null check comes before PrepareBuilder, so a rejected value leaves the
        /// list unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetScreens(int index, string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.screens_[index] = value;
          return this;
        }
        /// <summary>
        /// Appends at the end, keeping insertion order. For example, on an empty list
        /// AddScreens("a").AddScreens("b") gives ScreensCount 2 and GetScreens(1) == "b".
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder AddScreens(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.screens_.Add(value);
          return this;
        }
        /// <summary>
        /// Appends the whole sequence in order, using the list's Add overload that takes a sequence
        /// of strings.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder AddRangeScreens(scg::IEnumerable<string> values) {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.screens_.Add(values);
          return this;
        }
        /// <summary>
        /// Empties the list after PrepareBuilder, so ScreensCount reads 0 afterwards. Because there
        /// is no has-flag, this is the repeated-field version of ClearX.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearScreens() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.screens_.Clear();
          return this;
        }
        public bool HasJsonCustomParams {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasJsonCustomParams; }
        }
        /// <summary>
        /// Holds the parameters as one string. The builder does not parse it; the setter only
        /// rejects null.
        /// </summary>
        public string JsonCustomParams {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.JsonCustomParams; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetJsonCustomParams(value); }
        }
        /// <summary>
        /// Stores the text as given and turns the flag on. Malformed content is not detected here.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetJsonCustomParams(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasJsonCustomParams_ = true;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.jsonCustomParams_ = value;
          return this;
        }
        /// <summary>
        /// Restores "" with the flag off.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearJsonCustomParams() {
          PrepareBuilder();
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasJsonCustomParams_ = false;
          CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.jsonCustomParams_ = "";
          return this;
        }
        /// <summary>
        /// Reads the flag through CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD without preparing the
        /// builder.
        /// </summary>
        public bool HasIsUniqueOffer {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.HasIsUniqueOffer; }
        }
        /// <summary>
        /// The getter reads through CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD. The setter forwards to
        /// SetIsUniqueOffer, like the other bool properties.
        /// </summary>
        public bool IsUniqueOffer {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.IsUniqueOffer; }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          set { SetIsUniqueOffer(value); }
        }
      }
      #endregion
    }
    #endregion

    }
    #endregion
  }

  #endregion
  
}

#endregion Designer generated code
