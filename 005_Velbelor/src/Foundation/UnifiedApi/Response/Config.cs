/*
 * Defines part of the Config protocol buffer response: the builder setters for the PaymentPopup
 * message, the enum that names its display type, and the read side of the Product message. Each
 * optional field is kept as a pair: a has-flag that records whether the field was set, and a
 * backing value that holds the data or a default. Builder setters and clearers call PrepareBuilder
 * first, then write both halves of the pair on the object held in
 * CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD, and return the builder so calls can be chained. Product
 * exposes only getters, and its descriptor and field accessor table come from static members of
 * the Proto.Config class.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class Config : pb::GeneratedMessage<Config, Config.Builder> {
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class PaymentPopup : pb::GeneratedMessage<PaymentPopup, PaymentPopup.Builder> {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilder<Config.Types.PaymentPopup, Builder> {
          /// <summary>
          /// Sets the width value and its has-flag together, so the field counts as set even when
          /// value is 0. Returning this lets calls chain, for example SetWidth(320).SetHeight(480).
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          [global::System.CLSCompliant(false)]
          public Builder SetWidth(uint value) {
            PrepareBuilder();
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasWidth = true;
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.width_ = value;
            return this;
          }
          /// <summary>
          /// Resets the flag to false and the value to 0u, the value an unset uint already holds,
          /// so after this a cleared width and a never-set width read the same.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder ClearWidth() {
            PrepareBuilder();
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasWidth = false;
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.width_ = 0u;
            return this;
          }
          
          /// <summary>
          /// Reads the flag, not the value: Height alone cannot tell an explicit 0 from a field
          /// that was never set.
          /// </summary>
          public bool HasHeight {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasHeight; }
          }
          /// <summary>
          /// CLSCompliant(false) is needed because uint is not a CLS type. The setter goes through
          /// SetHeight, so assigning the property and calling the method both update the has-flag.
          /// </summary>
          [global::System.CLSCompliant(false)]
          public uint Height {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.Height; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetHeight(value); }
          }
          /// <summary>
          /// Follows the same order as SetWidth: PrepareBuilder runs before any write, then the
          /// flag and value are set as a pair.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          [global::System.CLSCompliant(false)]
          public Builder SetHeight(uint value) {
            PrepareBuilder();
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasHeight = true;
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.height_ = value;
            return this;
          }
          /// <summary>
          /// Clears the height flag and resets the value to 0u, leaving the builder as if height
          /// had never been set.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder ClearHeight() {
            PrepareBuilder();
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasHeight = false;
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.height_ = 0u;
            return this;
          }
          
          /// <summary>
          /// True only after SetCornersRadius or the CornersRadius setter, and false again after
          /// ClearCornersRadius.
          /// </summary>
          public bool HasCornersRadius {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasCornersRadius; }
          }
          /// <summary>
          /// Returns 0 when the radius was never set, so check HasCornersRadius to tell that case
          /// from an explicit 0.
          /// </summary>
          [global::System.CLSCompliant(false)]
          public uint CornersRadius {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.CornersRadius; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetCornersRadius(value); }
          }
          /// <summary>
          /// Stores the radius and raises its flag together, after PrepareBuilder has run.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          [global::System.CLSCompliant(false)]
          public Builder SetCornersRadius(uint value) {
            PrepareBuilder();
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasCornersRadius = true;
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.cornersRadius_ = value;
            return this;
          }
          /// <summary>
          /// Resets the corner radius flag and value to the unset state.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder ClearCornersRadius() {
            PrepareBuilder();
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasCornersRadius = false;
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.cornersRadius_ = 0u;
            return this;
          }
          
          /// <summary>
          /// Distinguishes an explicit POPUP from a Type that was never set or was cleared, since
          /// both read as POPUP.
          /// </summary>
          public bool HasType {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasType; }
          }
          /// <summary>
          /// The getter reads the stored enum directly, and the setter forwards to SetType so the
          /// has-flag is kept in step.
          /// </summary>
          public global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup.Types.Type Type {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.Type; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetType(value); }
          }
          /// <summary>
          /// No range check is made: any integer cast to the enum, such as (Type)5, is stored as
          /// given and the flag is set.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder SetType(global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup.Types.Type value) {
            PrepareBuilder();
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasType = true;
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.type_ = value;
            return this;
          }
          /// <summary>
          /// Resets to POPUP rather than default(Type), because the enum has no member for 0. A
          /// cleared Type therefore reads as POPUP while HasType is false.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder ClearType() {
            PrepareBuilder();
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasType = false;
            CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.type_ = global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup.Types.Type.POPUP;
            return this;
          }
        }
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
          /// <summary>
          /// Numbering starts at 1, so default(Type), which is 0, names neither member. That is why
          /// code that resets this field names POPUP explicitly.
          /// </summary>
          public enum Type {
            POPUP = 1,
            PAGE = 2,
          }
          
        }
        #endregion
        
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class Product : pb::GeneratedMessage<Product, Product.Builder> {
        /// <summary>
        /// Gives every string field "" and every enum field a named member, so a newly constructed
        /// Product returns no null string and no unnamed enum value. The uint and bool fields keep
        /// their C# defaults of 0 and false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Product() {
          id_ = "";
          // The enum defaults are assigned explicitly rather than left at default(T).
          type_ = global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.ProductType.ELITE;
          paymentType_ = global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.PaymentType.ONE_TIME;
          durationUnit_ = global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit.DAY;
          currency_ = "";
          priceTotal_ = "";
          pricePerMonth_ = "";
          priceTotalRaw_ = "";
          pricePerMonthRaw_ = "";
          savePercent_ = "";
          discountPercent_ = "";
          oldPriceTotal_ = "";
          oldPriceTotalRaw_ = "";
          oldPricePerMonth_ = "";
          oldPricePerMonthRaw_ = "";
          title_ = "";
          description_ = "";
          // The trial duration unit uses the same DurationUnit enum and the same DAY default as
          // durationUnit_.
          optinTrialDurationUnit_ = global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit.DAY;
          linkToWeb_ = "";
          // The repeated field starts as an empty list rather than null, so an absent field reads
          // as zero entries.
          screens_ = new pbc::PopsicleList<string>();
          jsonCustomParams_ = "";
          durationName_ = "";
          // Starts at -1, a value no real serialized size can take.
          memoizedSerializedSize = -1;
        }
        
        /// <summary>
        /// The one shared instance returned by both DefaultInstance and DefaultInstanceForType.
        /// </summary>
        private static readonly Product defaultInstance;
        /// <summary>
        /// Static tables of field names and tags for Product. Being readonly, each reference can be
        /// assigned only during type initialization.
        /// </summary>
        private static readonly string[] _productFieldNames;
        private static readonly uint[] _productFieldTags;
        
        /// <summary>
        /// These are protobuf field numbers. A field's key on the wire is (number &lt;&lt; 3) |
        /// wire type, so Id, a string with wire type 2, is keyed (1 &lt;&lt; 3) | 2 = 10. Changing
        /// any number breaks reading data encoded with the old one.
        /// </summary>
        public const int IdFieldNumber = 1;
        private bool hasId;
        private string id_;
        
        /// <summary>
        /// BatchId is a uint sent as a varint (wire type 0), so its key is (2 &lt;&lt; 3) | 0 = 16.
        /// </summary>
        public const int BatchIdFieldNumber = 2;
        private bool hasBatchId;
        private uint batchId_;
        
        public const int VendorIdFieldNumber = 3;
        private bool hasVendorId;
        private uint vendorId_;
        
        /// <summary>
        /// The product type enum defaults to ELITE, so HasType is the only way to tell an explicit
        /// ELITE from an absent field.
        /// </summary>
        public const int TypeFieldNumber = 4;
        private bool hasType;
        private global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.ProductType type_;
        
        public const int OrderFieldNumber = 5;
        private bool hasOrder;
        private uint order_;
        
        public const int PaymentTypeFieldNumber = 6;
        private bool hasPaymentType;
        private global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.PaymentType paymentType_;
        
        public const int VendorPlanIdFieldNumber = 7;
        private bool hasVendorPlanId;
        private uint vendorPlanId_;
        
        /// <summary>
        /// DurationUnit (8) and DurationUnitsNum (9) are separate fields with separate flags, so
        /// either can arrive without the other.
        /// </summary>
        public const int DurationUnitFieldNumber = 8;
        private bool hasDurationUnit;
        private global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit durationUnit_;
        
        public const int DurationUnitsNumFieldNumber = 9;
        private bool hasDurationUnitsNum;
        private uint durationUnitsNum_;
        
        /// <summary>
        /// The currency is kept as a string with an empty default, and the message does not check
        /// it against any list.
        /// </summary>
        public const int CurrencyFieldNumber = 10;
        private bool hasCurrency;
        private string currency_;
        
        /// <summary>
        /// Prices are held as strings, not numbers, so any arithmetic needs parsing first. The Raw
        /// and non-Raw forms are distinct fields (11 and 13, 12 and 14), each with its own flag.
        /// </summary>
        public const int PriceTotalFieldNumber = 11;
        private bool hasPriceTotal;
        private string priceTotal_;
        
        public const int PricePerMonthFieldNumber = 12;
        private bool hasPricePerMonth;
        private string pricePerMonth_;
        
        public const int PriceTotalRawFieldNumber = 13;
        private bool hasPriceTotalRaw;
        private string priceTotalRaw_;
        
        public const int PricePerMonthRawFieldNumber = 14;
        private bool hasPricePerMonthRaw;
        private string pricePerMonthRaw_;
        
        /// <summary>
        /// The save and discount percentages are strings as well, so "" means unset or empty, and
        /// HasSavePercent or HasDiscountPercent tells these apart.
        /// </summary>
        public const int SavePercentFieldNumber = 15;
        private bool hasSavePercent;
        private string savePercent_;
        
        public const int DiscountPercentFieldNumber = 16;
        private bool hasDiscountPercent;
        private string discountPercent_;
        
        /// <summary>
        /// The old-price fields 17 to 20 mirror the current-price fields 11 to 14, with Raw and
        /// non-Raw forms and a flag each.
        /// </summary>
        public const int OldPriceTotalFieldNumber = 17;
        private bool hasOldPriceTotal;
        private string oldPriceTotal_;
        
        public const int OldPriceTotalRawFieldNumber = 18;
        private bool hasOldPriceTotalRaw;
        private string oldPriceTotalRaw_;
        
        public const int OldPricePerMonthFieldNumber = 19;
        private bool hasOldPricePerMonth;
        private string oldPricePerMonth_;
        
        public const int OldPricePerMonthRawFieldNumber = 20;
        private bool hasOldPricePerMonthRaw;
        private string oldPricePerMonthRaw_;
        
        public const int TitleFieldNumber = 21;
        private bool hasTitle;
        private string title_;
        
        public const int DescriptionFieldNumber = 22;
        private bool hasDescription;
        private string description_;
        
        /// <summary>
        /// isOptinTrial_ reads false both when absent and when sent as false, and only
        /// HasIsOptinTrial separates the two.
        /// </summary>
        public const int IsOptinTrialFieldNumber = 23;
        private bool hasIsOptinTrial;
        private bool isOptinTrial_;
        
        /// <summary>
        /// The trial duration uses a unit (24) and a units number (25), the same pairing as fields
        /// 8 and 9.
        /// </summary>
        public const int OptinTrialDurationUnitFieldNumber = 24;
        private bool hasOptinTrialDurationUnit;
        private global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit optinTrialDurationUnit_;
        
        public const int OptinTrialDurationUnitsNumFieldNumber = 25;
        private bool hasOptinTrialDurationUnitsNum;
        private uint optinTrialDurationUnitsNum_;
        
        /// <summary>
        /// IsMostPopular, IsBestPrice and IsUniqueOffer are independent bools, and nothing in this
        /// class stops more than one being true.
        /// </summary>
        public const int IsMostPopularFieldNumber = 26;
        private bool hasIsMostPopular;
        private bool isMostPopular_;
        
        public const int IsBestPriceFieldNumber = 27;
        private bool hasIsBestPrice;
        private bool isBestPrice_;
        
        public const int LinkToWebFieldNumber = 28;
        private bool hasLinkToWeb;
        private string linkToWeb_;
        
        /// <summary>
        /// Screens is the only field here with no has-flag: as a repeated field its presence is its
        /// entry count.
        /// </summary>
        public const int ScreensFieldNumber = 29;
        private pbc::PopsicleList<string> screens_;
        
        /// <summary>
        /// Held as a plain string, and this class does not parse it as JSON.
        /// </summary>
        public const int JsonCustomParamsFieldNumber = 30;
        private bool hasJsonCustomParams;
        private string jsonCustomParams_;
        
        public const int IsUniqueOfferFieldNumber = 31;
        private bool hasIsUniqueOffer;
        private bool isUniqueOffer_;
        
        public const int DurationNameFieldNumber = 32;
        private bool hasDurationName;
        private string durationName_;
        
        /// <summary>
        /// Holds a cached size value and is set to -1 by the constructor.
        /// </summary>
        private int memoizedSerializedSize;
        
        /// <summary>
        /// Returns the static shared instance, so every caller gets the same object.
        /// </summary>
        public static Product DefaultInstance {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return defaultInstance; }
        }
        
        /// <summary>
        /// Forwards to the static DefaultInstance, so library code that holds only a message can
        /// reach the same default.
        /// </summary>
        public override Product DefaultInstanceForType {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return DefaultInstance; }
        }
        
        /// <summary>
        /// Returns this typed as Product, which lets the generic base class hand back the concrete
        /// type without casts.
        /// </summary>
        protected override Product ThisMessage {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return this; }
        }
        
        /// <summary>
        /// The message descriptor comes from the Proto.Config class and is used for
        /// reflection-based access to Product.
        /// </summary>
        public static pbd::MessageDescriptor Descriptor {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return global::Foundation.UnifiedApi.Response.Proto.Config.internal__static_Response_Config_Types_Product__Descriptor; }
        }
        
        /// <summary>
        /// The accessor table, also from Proto.Config, maps each field to its getters so the base
        /// class can reach fields by descriptor.
        /// </summary>
        protected override pb::FieldAccess.FieldAccessorTable<Product, Product.Builder> InternalFieldAccessors {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return global::Foundation.UnifiedApi.Response.Proto.Config.internal__static_Response_Config_Types_Product__FieldAccessorTable; }
        }
        
        
        /// <summary>
        /// True only when Id was set, even to "", because Id alone returns "" in both cases.
        /// </summary>
        public bool HasId {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasId; }
        }
        /// <summary>
        /// Returns "" when unset, as given by the constructor, not null.
        /// </summary>
        public string Id {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return id_; }
        }
        
        public bool HasBatchId {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasBatchId; }
        }
        /// <summary>
        /// CLSCompliant(false) is required because the property type is uint.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public uint BatchId {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return batchId_; }
        }
        
        public bool HasVendorId {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasVendorId; }
        }
        [global::System.CLSCompliant(false)]
        public uint VendorId {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return vendorId_; }
        }
        
        /// <summary>
        /// Product.Type uses the ProductType enum, which is separate from the PaymentPopup Type
        /// enum above.
        /// </summary>
        public bool HasType {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasType; }
        }
        /// <summary>
        /// Returns ELITE when the field is unset.
        /// </summary>
        public global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.ProductType Type {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return type_; }
        }
        
        public bool HasOrder {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasOrder; }
        }
        [global::System.CLSCompliant(false)]
        public uint Order {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return order_; }
        }
        
        /// <summary>
        /// Separates an explicit ONE_TIME from an absent payment type.
        /// </summary>
        public bool HasPaymentType {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasPaymentType; }
        }
        public global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.PaymentType PaymentType {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return paymentType_; }
        }
        
        public bool HasVendorPlanId {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasVendorPlanId; }
        }
        [global::System.CLSCompliant(false)]
        public uint VendorPlanId {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return vendorPlanId_; }
        }
        
        public bool HasDurationUnit {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasDurationUnit; }
        }
        /// <summary>
        /// Returns DAY when unset, so read HasDurationUnit before relying on it.
        /// </summary>
        public global::Foundation.UnifiedApi.Response.Config.Types.Product.Types.DurationUnit DurationUnit {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return durationUnit_; }
        }
        
        public bool HasDurationUnitsNum {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasDurationUnitsNum; }
        }
        [global::System.CLSCompliant(false)]
        public uint DurationUnitsNum {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return durationUnitsNum_; }
        }
        
        public bool HasCurrency {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasCurrency; }
        }
        /// <summary>
        /// Returns "" when unset, so an empty result does not prove the field was sent.
        /// </summary>
        public string Currency {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return currency_; }
        }
        
        public bool HasPriceTotal {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasPriceTotal; }
        }
        /// <summary>
        /// The formatted total, returned as given, with no numeric parsing.
        /// </summary>
        public string PriceTotal {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return priceTotal_; }
        }
        
        public bool HasPricePerMonth {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasPricePerMonth; }
        }
        public string PricePerMonth {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return pricePerMonth_; }
        }
        
        public bool HasPriceTotalRaw {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasPriceTotalRaw; }
        }
        /// <summary>
        /// The raw total is kept beside PriceTotal as its own string field and is not derived from
        /// it.
        /// </summary>
        public string PriceTotalRaw {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return priceTotalRaw_; }
        }
        
        public bool HasPricePerMonthRaw {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasPricePerMonthRaw; }
        }
        public string PricePerMonthRaw {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return pricePerMonthRaw_; }
        }
        
        public bool HasSavePercent {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasSavePercent; }
        }
        /// <summary>
        /// Returns "" when unset, and its value is not checked to be numeric.
        /// </summary>
        public string SavePercent {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return savePercent_; }
        }
        
        public bool HasDiscountPercent {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasDiscountPercent; }
        }
        /// <summary>
        /// The discount percent is stored and returned as a string, and is not computed from the
        /// old and current prices.
        /// </summary>
        public string DiscountPercent {
          [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return discountPercent_; }
        }
      }
      
    }
    #endregion
    
  }
  #endregion
}

#endregion Designer generated code
