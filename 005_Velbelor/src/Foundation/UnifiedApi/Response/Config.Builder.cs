#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response {
  #region Messages
  public sealed partial class Config : pb::GeneratedMessage<Config, Config.Builder> {

      public sealed partial class Builder : pb::GeneratedBuilder<Config, Builder> {
        /// <summary>
        /// Combines value into the current general popup instead of replacing it. A null value
        /// throws before any state changes, because the null check runs ahead of PrepareBuilder.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder MergePaymentPopupGeneral(global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          // A field-wise merge happens only when a popup is already present and is not the shared
          // default instance. Otherwise there is nothing worth keeping, so an unset field simply
          // adopts the incoming message as-is.
          if (result.hasPaymentPopupGeneral && result.paymentPopupGeneral_ != global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup.DefaultInstance) {
            // Rebuilds from a copy of the existing popup with value merged over it. Under protobuf
            // merge rules, set scalars in value win and nested messages merge, so existing {A=1}
            // merged with {B=2} yields {A=1,B=2}. BuildPartial skips the required-field check, so
            // the merged popup may still be incomplete.
            result.paymentPopupGeneral_ = global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup.CreateBuilder(result.paymentPopupGeneral_).MergeFrom(value).BuildPartial();
          } else {
            result.paymentPopupGeneral_ = value;
          }
          // The flag is raised after either branch, so a merge into an unset field marks it
          // present just as a Set call would.
          result.hasPaymentPopupGeneral = true;
          return this;
        }
        /// <summary>
        /// Drops both the presence flag and the stored reference. A later merge then takes the
        /// plain-assign branch, because the flag reads false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearPaymentPopupGeneral() {
          PrepareBuilder();
          result.hasPaymentPopupGeneral = false;
          result.paymentPopupGeneral_ = null;
          return this;
        }

        /// <summary>
        /// Presence comes from the flag alone rather than from a null test on the field; Set and
        /// Merge raise the flag, Clear lowers it.
        /// </summary>
        public bool HasPaymentPopupOptin {
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           get { return result.hasPaymentPopupOptin; }
        }
        /// <summary>
        /// Reading goes through the result message's own property, not the raw field. Writing
        /// routes to SetPaymentPopupOptin, so assigning null throws exactly as the method does.
        /// </summary>
        public global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup PaymentPopupOptin {
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           get { return result.PaymentPopupOptin; }
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           set { SetPaymentPopupOptin(value); }
        }
        /// <summary>
        /// Replaces any existing optin popup outright with the given instance; unlike
        /// MergePaymentPopupOptin, no fields of the old popup are kept.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetPaymentPopupOptin(global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasPaymentPopupOptin = true;
          result.paymentPopupOptin_ = value;
          return this;
        }
        /// <summary>
        /// Builder overload: the null check names builderForValue, so the exception identifies this
        /// overload's argument.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetPaymentPopupOptin(global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasPaymentPopupOptin = true;
          // Build is called at this point, so protobuf's required-field validation of the nested
          // popup happens now rather than when the outer Config is built.
          result.paymentPopupOptin_ = builderForValue.Build();
          return this;
        }
        /// <summary>
        /// Same merge-or-adopt logic as MergePaymentPopupGeneral, applied to the optin slot and its
        /// own flag.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder MergePaymentPopupOptin(global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          // The comparison is by reference against DefaultInstance, so a field holding the default
          // singleton is treated like an absent one and replaced by value directly.
          if (result.hasPaymentPopupOptin && result.paymentPopupOptin_ != global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup.DefaultInstance) {
            result.paymentPopupOptin_ = global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup.CreateBuilder(result.paymentPopupOptin_).MergeFrom(value).BuildPartial();
          } else {
            result.paymentPopupOptin_ = value;
          }
          result.hasPaymentPopupOptin = true;
          return this;
        }
        /// <summary>
        /// Returns the slot to its never-set state; calling it on an unset field only writes the
        /// same false and null again.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearPaymentPopupOptin() {
          PrepareBuilder();
          result.hasPaymentPopupOptin = false;
          result.paymentPopupOptin_ = null;
          return this;
        }

        public bool HasConfigIos {
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           get { return result.hasConfigIos; }
        }
        /// <summary>
        /// The iOS, Android and Windows groups below follow the same has/set/merge/clear pattern as
        /// the popup fields, each on its own flag and field.
        /// </summary>
        public global::Foundation.UnifiedApi.Response.ConfigIos ConfigIos {
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           get { return result.ConfigIos; }
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           set { SetConfigIos(value); }
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetConfigIos(global::Foundation.UnifiedApi.Response.ConfigIos value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasConfigIos = true;
          result.configIos_ = value;
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetConfigIos(global::Foundation.UnifiedApi.Response.ConfigIos.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasConfigIos = true;
          result.configIos_ = builderForValue.Build();
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder MergeConfigIos(global::Foundation.UnifiedApi.Response.ConfigIos value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          // Skipping the merge when the stored value is DefaultInstance avoids building a copy of
          // an empty message, since merging into it would only reproduce value's contents.
          if (result.hasConfigIos && result.configIos_ != global::Foundation.UnifiedApi.Response.ConfigIos.DefaultInstance) {
            result.configIos_ = global::Foundation.UnifiedApi.Response.ConfigIos.CreateBuilder(result.configIos_).MergeFrom(value).BuildPartial();
          } else {
            result.configIos_ = value;
          }
          result.hasConfigIos = true;
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearConfigIos() {
          PrepareBuilder();
          result.hasConfigIos = false;
          result.configIos_ = null;
          return this;
        }

        public bool HasConfigAndroid {
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           get { return result.hasConfigAndroid; }
        }
        public global::Foundation.UnifiedApi.Response.ConfigAndroid ConfigAndroid {
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           get { return result.ConfigAndroid; }
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           set { SetConfigAndroid(value); }
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetConfigAndroid(global::Foundation.UnifiedApi.Response.ConfigAndroid value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasConfigAndroid = true;
          // Stores the caller's instance by reference rather than building a new message from it.
          result.configAndroid_ = value;
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetConfigAndroid(global::Foundation.UnifiedApi.Response.ConfigAndroid.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasConfigAndroid = true;
          result.configAndroid_ = builderForValue.Build();
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder MergeConfigAndroid(global::Foundation.UnifiedApi.Response.ConfigAndroid value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          // Example: if SetConfigAndroid stored a config earlier and value carries additional
          // fields, the branch below produces a new message holding both. If ClearConfigAndroid
          // ran first, value is stored alone.
          if (result.hasConfigAndroid && result.configAndroid_ != global::Foundation.UnifiedApi.Response.ConfigAndroid.DefaultInstance) {
            result.configAndroid_ = global::Foundation.UnifiedApi.Response.ConfigAndroid.CreateBuilder(result.configAndroid_).MergeFrom(value).BuildPartial();
          } else {
            result.configAndroid_ = value;
          }
          result.hasConfigAndroid = true;
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearConfigAndroid() {
          PrepareBuilder();
          result.hasConfigAndroid = false;
          result.configAndroid_ = null;
          return this;
        }

        public bool HasConfigWindows {
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           get { return result.hasConfigWindows; }
        }
        public global::Foundation.UnifiedApi.Response.ConfigWindows ConfigWindows {
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           get { return result.ConfigWindows; }
           [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
           set { SetConfigWindows(value); }
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetConfigWindows(global::Foundation.UnifiedApi.Response.ConfigWindows value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasConfigWindows = true;
          result.configWindows_ = value;
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetConfigWindows(global::Foundation.UnifiedApi.Response.ConfigWindows.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasConfigWindows = true;
          result.configWindows_ = builderForValue.Build();
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder MergeConfigWindows(global::Foundation.UnifiedApi.Response.ConfigWindows value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          // Windows follows the identical rule: merge only into a present, non-default config,
          // otherwise adopt value.
          if (result.hasConfigWindows && result.configWindows_ != global::Foundation.UnifiedApi.Response.ConfigWindows.DefaultInstance) {
            result.configWindows_ = global::Foundation.UnifiedApi.Response.ConfigWindows.CreateBuilder(result.configWindows_).MergeFrom(value).BuildPartial();
          } else {
            result.configWindows_ = value;
          }
          result.hasConfigWindows = true;
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder ClearConfigWindows() {
          PrepareBuilder();
          result.hasConfigWindows = false;
          result.configWindows_ = null;
          return this;
        }

        /// <summary>
        /// Unlike the other getters, this one calls PrepareBuilder and returns the result's own
        /// list, so callers can edit products through it directly instead of through AddProducts or
        /// SetProducts.
        /// </summary>
        public pbc::IPopsicleList<global::Foundation.UnifiedApi.Response.Config.Types.Product> ProductsList {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return PrepareBuilder().products_; }
        }
        /// <summary>
        /// Reads the count from result without preparing it, matching how GetProducts reads.
        /// </summary>
        public int ProductsCount {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return result.ProductsCount; }
        }
        /// <summary>
        /// The index is zero-based; valid values run from 0 to ProductsCount - 1.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public global::Foundation.UnifiedApi.Response.Config.Types.Product GetProducts(int index) {
          return result.GetProducts(index);
        }
        /// <summary>
        /// Overwrites the element at index in place and never grows the list, so appending needs
        /// AddProducts. With three products, SetProducts(1, p) replaces the second one and the
        /// count stays three.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetProducts(int index, global::Foundation.UnifiedApi.Response.Config.Types.Product value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.products_[index] = value;
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder SetProducts(int index, global::Foundation.UnifiedApi.Response.Config.Types.Product.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          // The message built from the builder is what lands in the list at index.
          result.products_[index] = builderForValue.Build();
          return this;
        }
        /// <summary>
        /// Appends to the end, preserving insertion order: adding a then b gives GetProducts(0) ==
        /// a and GetProducts(1) == b. Duplicates are kept, since nothing checks whether an equal
        /// product is already present.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder AddProducts(global::Foundation.UnifiedApi.Response.Config.Types.Product value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.products_.Add(value);
          return this;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder AddProducts(global::Foundation.UnifiedApi.Response.Config.Types.Product.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.products_.Add(builderForValue.Build());
          return this;
        }
        /// <summary>
        /// Appends every element of values after the existing products, in enumeration order,
        /// through the list's sequence Add.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Builder AddRangeProducts(scg::IEnumerable<global::Foundation.UnifiedApi.Response.Config.Types.Product> values) {
          PrepareBuilder();
          result.products_.Add(values);
          return this;
        }
      }
    }
    
  #endregion
  
}

#endregion Designer generated code
