/*
 * Generated Protocol Buffers accessors, serialization and parsing for the Product message nested
 * in Config, built on the Google.ProtocolBuffers runtime. Each scalar field has a presence flag
 * and a value getter, and the repeated Screens field is exposed through a read-only list.
 * IsInitialized requires six fields to be present before a message counts as complete. WriteTo and
 * CalcSerializedSize walk the same fields in the same order, and both check each presence flag, so
 * the byte count always matches what is written. The static ParseFrom overloads all feed a fresh
 * Builder and finish with BuildParsed.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using pbr = global::Google.ProtocolBuffers;

namespace Foundation.UnifiedApi.Response {
  #region Messages

  public sealed partial class Config : pb::GeneratedMessage<Config, Config.Builder> {
    public static partial class Types {
      public sealed partial class Product : pb::GeneratedMessage<Product, Product.Builder> {
        /// <summary>
        /// Each HasX property reports whether field X was present when the message was built or
        /// parsed. The paired value getter returns the backing field whether or not the flag is
        /// set, so callers must check HasX to tell an absent field from one that holds its default.
        /// </summary>
        public bool HasOldPriceTotal {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasOldPriceTotal; }
        }
        /// <summary>
        /// Returns the stored string as is; the message does no formatting or number parsing of
        /// prices.
        /// </summary>
        public string OldPriceTotal {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return oldPriceTotal_; }
        }

        public bool HasOldPriceTotalRaw {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasOldPriceTotalRaw; }
        }
        /// <summary>
        /// A separate string field from OldPriceTotal, with its own presence flag and its own field
        /// number, so either one can be present without the other.
        /// </summary>
        public string OldPriceTotalRaw {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return oldPriceTotalRaw_; }
        }

        public bool HasOldPricePerMonth {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasOldPricePerMonth; }
        }
        public string OldPricePerMonth {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return oldPricePerMonth_; }
        }

        public bool HasOldPricePerMonthRaw {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasOldPricePerMonthRaw; }
        }
        public string OldPricePerMonthRaw {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return oldPricePerMonthRaw_; }
        }

        public bool HasTitle {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasTitle; }
        }
        /// <summary>
        /// Plain string field. It is written on the wire only when HasTitle is true, even if the
        /// string is empty.
        /// </summary>
        public string Title {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return title_; }
        }

        public bool HasDescription {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasDescription; }
        }
        public string Description {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return description_; }
        }

        public bool HasIsOptinTrial {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasIsOptinTrial; }
        }
        /// <summary>
        /// Reads false both when the field is absent and when it was sent as false; HasIsOptinTrial
        /// is the only way to tell these cases apart.
        /// </summary>
        public bool IsOptinTrial {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return isOptinTrial_; }
        }

        public bool HasOptinTrialDurationUnit {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasOptinTrialDurationUnit; }
        }
        /// <summary>
        /// Uses the same nested DurationUnit enum type as the DurationUnit field, but it is a
        /// separate field with its own presence flag.
        /// </summary>
        public global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit OptinTrialDurationUnit {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return optinTrialDurationUnit_; }
        }

        public bool HasOptinTrialDurationUnitsNum {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasOptinTrialDurationUnitsNum; }
        }
        /// <summary>
        /// The attribute is needed because uint is not a CLS-compliant type, and the property is
        /// public.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public uint OptinTrialDurationUnitsNum {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return optinTrialDurationUnitsNum_; }
        }

        public bool HasIsMostPopular {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasIsMostPopular; }
        }
        public bool IsMostPopular {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return isMostPopular_; }
        }

        public bool HasIsBestPrice {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasIsBestPrice; }
        }
        public bool IsBestPrice {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return isBestPrice_; }
        }

        public bool HasLinkToWeb {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasLinkToWeb; }
        }
        public string LinkToWeb {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return linkToWeb_; }
        }

        /// <summary>
        /// Wraps the internal list in a read-only view, so callers can read the screens but cannot
        /// add to or change them through this property.
        /// </summary>
        public scg::IList<string> ScreensList {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return pbc::Lists.AsReadOnly(screens_); }
        }
        /// <summary>
        /// Counts the backing list directly, without going through the read-only wrapper.
        /// </summary>
        public int ScreensCount {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return screens_.Count; }
        }
        /// <summary>
        /// Indexes the backing list directly; an index outside 0 to ScreensCount minus 1 fails in
        /// the list's indexer.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetScreens(int index) {
          return screens_[index];
        }

        public bool HasJsonCustomParams {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasJsonCustomParams; }
        }
        /// <summary>
        /// Held as an opaque string; nothing in this message parses or checks its contents.
        /// </summary>
        public string JsonCustomParams {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return jsonCustomParams_; }
        }

        public bool HasIsUniqueOffer {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasIsUniqueOffer; }
        }
        public bool IsUniqueOffer {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return isUniqueOffer_; }
        }

        public bool HasDurationName {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasDurationName; }
        }
        public string DurationName {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return durationName_; }
        }

        /// <summary>
        /// Only these six fields are required. The checks return false at the first missing one, so
        /// a message with every optional field set but no Id still fails. ParseFrom and the
        /// serialization methods rely on this check through the runtime.
        /// </summary>
        public override bool IsInitialized {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get {
            if (!hasId) return false;
            if (!hasBatchId) return false;
            if (!hasVendorId) return false;
            if (!hasType) return false;
            if (!hasOrder) return false;
            if (!hasPaymentType) return false;
            return true;
          }
        }

        /// <summary>
        /// Writes each present field as a tagged entry, then any unknown fields. The order of the
        /// if blocks sets the byte order of the output, and CalcSerializedSize must visit the same
        /// fields under the same conditions.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Fills the memoized size before any bytes go out; the returned value is not used here.
          CalcSerializedSize();
          // The name array supplies a field name with each write call. Only output streams that
          // emit named fields use it, while binary output identifies a field by its number alone.
          string[] field_names = _productFieldNames;
          // Required fields still carry a presence check, so writing an uninitialized message
          // simply leaves the missing fields out instead of writing defaults.
          if (hasId) {
            output.WriteString(1, field_names[6], Id);
          }
          if (hasBatchId) {
            output.WriteUInt32(2, field_names[0], BatchId);
          }
          if (hasVendorId) {
            output.WriteUInt32(3, field_names[LinkToWebFieldNumber], VendorId);
          }
          if (hasType) {
            output.WriteEnum(4, field_names[IsBestPriceFieldNumber], (int) Type, Type);
          }
          if (hasOrder) {
            output.WriteUInt32(5, field_names[OldPricePerMonthFieldNumber], Order);
          }
          if (hasPaymentType) {
            output.WriteEnum(6, field_names[IsUniqueOfferFieldNumber], (int) PaymentType, PaymentType);
          }
          if (hasVendorPlanId) {
            output.WriteUInt32(7, field_names[ScreensFieldNumber], VendorPlanId);
          }
          if (hasDurationUnit) {
            output.WriteEnum(8, field_names[JsonCustomParamsFieldNumber], (int) DurationUnit, DurationUnit);
          }
          if (hasDurationUnitsNum) {
            // Like the other varint writes, a value of 0 still produces its tag and one payload
            // byte when the flag is set.
            output.WriteUInt32(9, field_names[5], DurationUnitsNum);
          }
          if (hasCurrency) {
            output.WriteString(CurrencyFieldNumber, field_names[1], Currency);
          }
          if (hasPriceTotal) {
            output.WriteString(PriceTotalFieldNumber, field_names[DescriptionFieldNumber], PriceTotal);
          }
          if (hasPricePerMonth) {
            output.WriteString(PricePerMonthFieldNumber, field_names[OldPricePerMonthRawFieldNumber], PricePerMonth);
          }
          if (hasPriceTotalRaw) {
            output.WriteString(PriceTotalRawFieldNumber, field_names[IsOptinTrialFieldNumber], PriceTotalRaw);
          }
          if (hasPricePerMonthRaw) {
            output.WriteString(PricePerMonthRawFieldNumber, field_names[TitleFieldNumber], PricePerMonthRaw);
          }
          if (hasSavePercent) {
            output.WriteString(SavePercentFieldNumber, field_names[OptinTrialDurationUnitFieldNumber], SavePercent);
          }
          if (hasDiscountPercent) {
            output.WriteString(DiscountPercentFieldNumber, field_names[3], DiscountPercent);
          }
          if (hasOldPriceTotal) {
            output.WriteString(OldPriceTotalFieldNumber, field_names[SavePercentFieldNumber], OldPriceTotal);
          }
          if (hasOldPriceTotalRaw) {
            output.WriteString(OldPriceTotalRawFieldNumber, field_names[DiscountPercentFieldNumber], OldPriceTotalRaw);
          }
          if (hasOldPricePerMonth) {
            output.WriteString(OldPricePerMonthFieldNumber, field_names[PriceTotalRawFieldNumber], OldPricePerMonth);
          }
          if (hasOldPricePerMonthRaw) {
            output.WriteString(OldPricePerMonthRawFieldNumber, field_names[PricePerMonthRawFieldNumber], OldPricePerMonthRaw);
          }
          if (hasTitle) {
            output.WriteString(TitleFieldNumber, field_names[IsMostPopularFieldNumber], Title);
          }
          if (hasDescription) {
            output.WriteString(DescriptionFieldNumber, field_names[2], Description);
          }
          // Bools are written as a one-byte varint of 0 or 1 after the tag.
          if (hasIsOptinTrial) {
            output.WriteBool(IsOptinTrialFieldNumber, field_names[9], IsOptinTrial);
          }
          if (hasOptinTrialDurationUnit) {
            output.WriteEnum(OptinTrialDurationUnitFieldNumber, field_names[OldPriceTotalFieldNumber], (int) OptinTrialDurationUnit, OptinTrialDurationUnit);
          }
          if (hasOptinTrialDurationUnitsNum) {
            output.WriteUInt32(OptinTrialDurationUnitsNumFieldNumber, field_names[OldPriceTotalRawFieldNumber], OptinTrialDurationUnitsNum);
          }
          if (hasIsMostPopular) {
            output.WriteBool(IsMostPopularFieldNumber, field_names[8], IsMostPopular);
          }
          if (hasIsBestPrice) {
            output.WriteBool(IsBestPriceFieldNumber, field_names[7], IsBestPrice);
          }
          if (hasLinkToWeb) {
            output.WriteString(LinkToWebFieldNumber, field_names[PricePerMonthFieldNumber], LinkToWeb);
          }
          // The repeated field has no presence flag. An empty list writes nothing, and
          // WriteStringArray emits one tag and one length-prefixed string per element.
          if (screens_.Count > 0) {
            output.WriteStringArray(ScreensFieldNumber, field_names[OptinTrialDurationUnitsNumFieldNumber], screens_);
          }
          if (hasJsonCustomParams) {
            output.WriteString(JsonCustomParamsFieldNumber, field_names[PriceTotalFieldNumber], JsonCustomParams);
          }
          if (hasIsUniqueOffer) {
            output.WriteBool(IsUniqueOfferFieldNumber, field_names[CurrencyFieldNumber], IsUniqueOffer);
          }
          if (hasDurationName) {
            output.WriteString(DurationNameFieldNumber, field_names[4], DurationName);
          }
          // Unknown fields kept from parsing are written back after the known ones, so data this
          // version does not model survives a parse and write round trip.
          UnknownFields.WriteTo(output);
        }

        /// <summary>
        /// Returns the cached size once it has been computed. Otherwise it computes the size, which
        /// also stores it in the cache.
        /// </summary>
        public override int SerializedSize {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get {
            int size = memoizedSerializedSize;
            // A value of -1 marks the cache as empty. Any other value, including 0 for an empty
            // message, counts as already computed.
            if (size != -1) return size;
            return CalcSerializedSize();
          }
        }

        /// <summary>
        /// Adds up the encoded length of each present field. Each Compute call covers the tag, any
        /// length prefix and the payload. The total is then stored in memoizedSerializedSize, and
        /// nothing in this class resets it afterward.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int CalcSerializedSize() {
          // Repeats the cache check so that WriteTo, which calls this method directly, also gets
          // the cached value instead of computing it again.
          int size = memoizedSerializedSize;
          if (size != -1) return size;

          size = 0;
          if (hasId) {
            // Counts the tag byte, a varint length and the UTF-8 bytes; for example, Id "abc"
            // under field 1 costs 1 + 1 + 3 = 5 bytes.
            size += pb::CodedOutputStream.ComputeStringSize(1, Id);
          }
          if (hasBatchId) {
            // A varint UInt32 uses one byte per 7 bits; for example, BatchId 300 costs 1 tag byte
            // plus 2 value bytes, 3 in total.
            size += pb::CodedOutputStream.ComputeUInt32Size(2, BatchId);
          }
          if (hasVendorId) {
            size += pb::CodedOutputStream.ComputeUInt32Size(3, VendorId);
          }
          if (hasType) {
            // The enum's int value is sized as a varint, so a negative value would take the full
            // ten-byte form.
            size += pb::CodedOutputStream.ComputeEnumSize(4, (int) Type);
          }
          if (hasOrder) {
            size += pb::CodedOutputStream.ComputeUInt32Size(5, Order);
          }
          if (hasPaymentType) {
            size += pb::CodedOutputStream.ComputeEnumSize(6, (int) PaymentType);
          }
          if (hasVendorPlanId) {
            size += pb::CodedOutputStream.ComputeUInt32Size(7, VendorPlanId);
          }
          if (hasDurationUnit) {
            size += pb::CodedOutputStream.ComputeEnumSize(8, (int) DurationUnit);
          }
          if (hasDurationUnitsNum) {
            size += pb::CodedOutputStream.ComputeUInt32Size(9, DurationUnitsNum);
          }
          if (hasCurrency) {
            size += pb::CodedOutputStream.ComputeStringSize(CurrencyFieldNumber, Currency);
          }
          if (hasPriceTotal) {
            size += pb::CodedOutputStream.ComputeStringSize(PriceTotalFieldNumber, PriceTotal);
          }
          if (hasPricePerMonth) {
            size += pb::CodedOutputStream.ComputeStringSize(PricePerMonthFieldNumber, PricePerMonth);
          }
          if (hasPriceTotalRaw) {
            size += pb::CodedOutputStream.ComputeStringSize(PriceTotalRawFieldNumber, PriceTotalRaw);
          }
          if (hasPricePerMonthRaw) {
            size += pb::CodedOutputStream.ComputeStringSize(PricePerMonthRawFieldNumber, PricePerMonthRaw);
          }
          if (hasSavePercent) {
            size += pb::CodedOutputStream.ComputeStringSize(SavePercentFieldNumber, SavePercent);
          }
          if (hasDiscountPercent) {
            size += pb::CodedOutputStream.ComputeStringSize(DiscountPercentFieldNumber, DiscountPercent);
          }
          if (hasOldPriceTotal) {
            size += pb::CodedOutputStream.ComputeStringSize(OldPriceTotalFieldNumber, OldPriceTotal);
          }
          if (hasOldPriceTotalRaw) {
            size += pb::CodedOutputStream.ComputeStringSize(OldPriceTotalRawFieldNumber, OldPriceTotalRaw);
          }
          if (hasOldPricePerMonth) {
            size += pb::CodedOutputStream.ComputeStringSize(OldPricePerMonthFieldNumber, OldPricePerMonth);
          }
          if (hasOldPricePerMonthRaw) {
            size += pb::CodedOutputStream.ComputeStringSize(OldPricePerMonthRawFieldNumber, OldPricePerMonthRaw);
          }
          if (hasTitle) {
            size += pb::CodedOutputStream.ComputeStringSize(TitleFieldNumber, Title);
          }
          if (hasDescription) {
            size += pb::CodedOutputStream.ComputeStringSize(DescriptionFieldNumber, Description);
          }
          if (hasIsOptinTrial) {
            // A bool always costs the tag plus one byte.
            size += pb::CodedOutputStream.ComputeBoolSize(IsOptinTrialFieldNumber, IsOptinTrial);
          }
          if (hasOptinTrialDurationUnit) {
            size += pb::CodedOutputStream.ComputeEnumSize(OptinTrialDurationUnitFieldNumber, (int) OptinTrialDurationUnit);
          }
          if (hasOptinTrialDurationUnitsNum) {
            size += pb::CodedOutputStream.ComputeUInt32Size(OptinTrialDurationUnitsNumFieldNumber, OptinTrialDurationUnitsNum);
          }
          if (hasIsMostPopular) {
            size += pb::CodedOutputStream.ComputeBoolSize(IsMostPopularFieldNumber, IsMostPopular);
          }
          if (hasIsBestPrice) {
            size += pb::CodedOutputStream.ComputeBoolSize(IsBestPriceFieldNumber, IsBestPrice);
          }
          if (hasLinkToWeb) {
            size += pb::CodedOutputStream.ComputeStringSize(LinkToWebFieldNumber, LinkToWeb);
          }
          {
            // The screens are sized in two parts: the string payloads with their length prefixes
            // are summed first, and the tags are added afterward in one step.
            int dataSize = 0;
            foreach (string element in ScreensList) {
              // The NoTag variant counts only the length varint and the UTF-8 bytes, because the
              // tags are counted separately below.
              dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
            }
            size += dataSize;
            // Counts two tag bytes per element, which is the varint tag size for field numbers 16
            // to 2047. For example, screens "ab" and "c" give (1+2) + (1+1) = 5 data bytes plus 4
            // tag bytes, 9 in total.
            size += 2 * screens_.Count;
          }
          if (hasJsonCustomParams) {
            size += pb::CodedOutputStream.ComputeStringSize(JsonCustomParamsFieldNumber, JsonCustomParams);
          }
          if (hasIsUniqueOffer) {
            size += pb::CodedOutputStream.ComputeBoolSize(IsUniqueOfferFieldNumber, IsUniqueOffer);
          }
          if (hasDurationName) {
            size += pb::CodedOutputStream.ComputeStringSize(DurationNameFieldNumber, DurationName);
          }
          // Includes the unknown fields that WriteTo re-emits, so the total matches the full
          // output.
          size += UnknownFields.SerializedSize;
          // The cache is set only here, once the sum is complete, so the cache can never hold a
          // partial total.
          memoizedSerializedSize = size;
          return size;
        }

        /// <summary>
        /// Merges the bytes into a new Builder, and BuildParsed then turns the builder state into a
        /// Product. A missing required field makes BuildParsed fail instead of returning a partial
        /// message.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Product ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        /// <summary>
        /// Same as the overload without a registry, but the registry lets extension fields be
        /// recognized during the merge instead of being kept as unknown fields.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Product ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Product ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Product ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads the stream to its end as a single message. Use ParseDelimitedFrom when several
        /// messages share one stream.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Product ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Product ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads a varint length prefix first, then exactly that many bytes, so repeated calls can
        /// pull consecutive messages from one stream. No cast is needed here because this builder
        /// chain returns the Builder type directly.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Product ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Product ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Reads from a coded input stream the caller has already set up, which lets the caller
        /// choose where in the stream the message begins.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Product ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
      }
    }
  }
  #endregion
}
#endregion
