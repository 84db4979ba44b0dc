/*
 * Defines a protocol-buffers message type, Product, nested under Config.Types, and its builder,
 * which follows a copy-on-write pattern. A builder starts out sharing a read-only message: the
 * default instance, or the prototype it was cloned from. PrepareBuilder copies that message into a
 * private mutable Product on the first write. BuildPartial freezes the message and marks the
 * builder read-only again, so later writes copy it again instead of changing a message already
 * handed out. The static constructor builds the frozen default instance and two position-paired
 * tables of field names and unsigned values.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;

namespace Foundation.UnifiedApi.Response {

  #region Messages

  public sealed partial class Config : pb::GeneratedMessage<Config, Config.Builder> {
    #region Nested types
    public static partial class Types {

      public sealed partial class Product : pb::GeneratedMessage<Product, Product.Builder> {

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilder<Product, Builder> {
          /// <summary>
          /// True while result may be shared with other code (the default instance, a prototype, or
          /// an already built message), so it must be copied before any write.
          /// </summary>
          private bool resultIsReadOnly;
          /// <summary>
          /// Either a shared read-only message or this builder's private mutable copy, depending on
          /// resultIsReadOnly.
          /// </summary>
          private Product result;

          protected override Builder ThisBuilder {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this; }
          }

          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder() {
            // Starts by sharing the default instance, so a new builder allocates nothing until a
            // field is set.
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          internal Builder(Product cloneFrom) {
            // Shares cloneFrom without copying it; the copy is made lazily by PrepareBuilder on
            // the first write.
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          private Product PrepareBuilder() {
            // Copy-on-write gate that every mutation passes through, directly or via
            // MessageBeingBuilt.
            if (resultIsReadOnly) {
              Product original = result;
              result = new Product();
              // The flag must be cleared before MergeFrom, because MergeFrom calls PrepareBuilder
              // again; with the flag still set, that call would copy again and recurse without
              // end.
              resultIsReadOnly = false;
              // Copies the shared message into the fresh instance. If original is the default
              // instance, MergeFrom returns at once and the copy stays empty.
              MergeFrom(original);
            }
            return result;
          }

          /// <summary>
          /// Reads result directly, so checking initialization never forces a copy.
          /// </summary>
          public override bool IsInitialized {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return result.IsInitialized; }
          }

          /// <summary>
          /// Routes the base class's access through PrepareBuilder, so it only ever sees a private
          /// mutable message.
          /// </summary>
          protected override Product MessageBeingBuilt {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return PrepareBuilder(); }
          }

          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder Clear() {
            // Drops any private copy and shares the default instance again, so no field values
            // survive a Clear.
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder Clone() {
            // A read-only result can be shared by the new builder as it is. A mutable one is
            // merged into a fresh builder, so writes to either builder do not reach the other.
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override pbd::MessageDescriptor DescriptorForType {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return global::Foundation.UnifiedApi.Response.Config.Types.Product.Descriptor; }
          }

          public override Product DefaultInstanceForType {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return global::Foundation.UnifiedApi.Response.Config.Types.Product.DefaultInstance; }
          }

          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Product BuildPartial() {
            // When nothing was written since the last build, the same frozen instance is returned
            // again.
            if (resultIsReadOnly) {
              return result;
            }
            // Setting the flag before returning means the next setter copies the message rather
            // than changing the returned one.
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder MergeFrom(pb::IMessage other) {
            // A Product goes to the typed field-by-field merge; any other message is left to the
            // base class implementation.
            if (other is Product) {
              return MergeFrom((Product) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder MergeFrom(Product other) {
            // Reference comparison with the default instance: merging an empty default message
            // changes nothing, so the copy is skipped.
            if (other == global::Foundation.UnifiedApi.Response.Config.Types.Product.DefaultInstance) return this;
            PrepareBuilder();
            // Only fields whose Has flag is set in other overwrite this builder's value; unset
            // fields keep their current value. For example, merging a message that sets only Title
            // changes Title and nothing else.
            if (other.HasId) {
              Id = other.Id;
            }
            if (other.HasBatchId) {
              BatchId = other.BatchId;
            }
            if (other.HasVendorId) {
              VendorId = other.VendorId;
            }
            if (other.HasType) {
              Type = other.Type;
            }
            if (other.HasOrder) {
              Order = other.Order;
            }
            if (other.HasPaymentType) {
              PaymentType = other.PaymentType;
            }
            if (other.HasVendorPlanId) {
              VendorPlanId = other.VendorPlanId;
            }
            if (other.HasDurationUnit) {
              DurationUnit = other.DurationUnit;
            }
            if (other.HasDurationUnitsNum) {
              DurationUnitsNum = other.DurationUnitsNum;
            }
            if (other.HasCurrency) {
              Currency = other.Currency;
            }
            if (other.HasPriceTotal) {
              PriceTotal = other.PriceTotal;
            }
            if (other.HasPricePerMonth) {
              PricePerMonth = other.PricePerMonth;
            }
            if (other.HasPriceTotalRaw) {
              PriceTotalRaw = other.PriceTotalRaw;
            }
            if (other.HasPricePerMonthRaw) {
              PricePerMonthRaw = other.PricePerMonthRaw;
            }
            if (other.HasSavePercent) {
              SavePercent = other.SavePercent;
            }
            if (other.HasDiscountPercent) {
              DiscountPercent = other.DiscountPercent;
            }
            if (other.HasOldPriceTotal) {
              OldPriceTotal = other.OldPriceTotal;
            }
            if (other.HasOldPriceTotalRaw) {
              OldPriceTotalRaw = other.OldPriceTotalRaw;
            }
            if (other.HasOldPricePerMonth) {
              OldPricePerMonth = other.OldPricePerMonth;
            }
            if (other.HasOldPricePerMonthRaw) {
              OldPricePerMonthRaw = other.OldPricePerMonthRaw;
            }
            if (other.HasTitle) {
              Title = other.Title;
            }
            if (other.HasDescription) {
              Description = other.Description;
            }
            if (other.HasIsOptinTrial) {
              IsOptinTrial = other.IsOptinTrial;
            }
            if (other.HasOptinTrialDurationUnit) {
              OptinTrialDurationUnit = other.OptinTrialDurationUnit;
            }
            if (other.HasOptinTrialDurationUnitsNum) {
              OptinTrialDurationUnitsNum = other.OptinTrialDurationUnitsNum;
            }
            if (other.HasIsMostPopular) {
              IsMostPopular = other.IsMostPopular;
            }
            if (other.HasIsBestPrice) {
              IsBestPrice = other.IsBestPrice;
            }
            if (other.HasLinkToWeb) {
              LinkToWeb = other.LinkToWeb;
            }
            // The repeated field is appended rather than replaced. Merging a list of 2 items into
            // one of 3 gives 5. Writing to result directly is possible because PrepareBuilder
            // already ran above.
            if (other.KJPBHJNODLAEGCDMICBFCBNFAEJGJADBAKIG.Count != 0) {
              result.KJPBHJNODLAEGCDMICBFCBNFAEJGJADBAKIG.Add(other.KJPBHJNODLAEGCDMICBFCBNFAEJGJADBAKIG);
            }
            if (other.HasJsonCustomParams) {
              JsonCustomParams = other.JsonCustomParams;
            }
            if (other.HasIsUniqueOffer) {
              IsUniqueOffer = other.IsUniqueOffer;
            }
            if (other.HasDurationName) {
              DurationName = other.DurationName;
            }
            // Carries over fields that other holds but this type does not define, so they are not
            // lost in the merge.
            this.MergeUnknownFields(other.UnknownFields);
            return this;
          }

          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            // Parses with an empty extension registry, so no extensions are recognised on this
            // path.
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
        }
        #region Lite runtime methods
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Product ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          // A fresh builder per call; BuildParsed returns the frozen message.
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Product MakeReadOnly() {
          // The repeated list is the only member frozen here; once frozen, builders must copy the
          // message before adding to it.
          KJPBHJNODLAEGCDMICBFCBNFAEJGJADBAKIG.MakeReadOnly();
          return this;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Builder CreateBuilder() { return new Builder(); }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Builder ToBuilder() { return CreateBuilder(this); }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Builder CreateBuilderForType() { return new Builder(); }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Builder CreateBuilder(Product prototype) {
          return new Builder(prototype);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Product() {
          // The default instance is an empty Product frozen at type initialization. Builders share
          // it and MergeFrom compares against it by reference.
          FPCKMKBMBGKIDKOKEDGLNKIHPJPAFKKFGCMB = new Product().MakeReadOnly();
          // Name table whose entries pair by position with the unsigned values on the next line;
          // both hold 32 entries, so changing one table means changing the other at the same
          // index.
          APHLCDAJKCAHCIMIBEFBBCEBIDKABIDPCHFM = new string[] { "batch_id", "bestprice", "Currency", "custom_params", "description", "discount_percent", "duration_name", "duration_unit", "duration_units_num", "id", "JsonCustomParams", "linktoweb", "mostpopular", "old_price_per_month", "old_price_per_month_raw", "old_price_total", "old_price_total_raw", "optin_trial", "optin_trial_duration_unit", "optin_trial_duration_units_num", "order", "payment_type", "price_per_month", "price_per_month_raw", "price_total", "price_total_raw", "save_percent", "title", "type", "unique_offer", "vendor_id", "vendor_plan_id" };
          NIMLLMCGMPKAPOHCNIMMMNIONEBAPFNBCLKB = new uint[] { 16, 82, 178, 130, 258, 72, 10, 216, 208, 184, 248, 242, 226, 154, 162, 138, 146, 192, 200, 40, 98, 114, 90, 106, 122, 234, 170, 32, 24, 56, 64, 48 };
          // The result is discarded; the call only reads the Proto.Config descriptor, which runs
          // that class's static initialization when Product is first initialized.
          object.ReferenceEquals(global::Foundation.UnifiedApi.Response.Proto.Config.Descriptor, null);
        }
        #endregion

      }

    }
    #endregion

  }
  #endregion


}
