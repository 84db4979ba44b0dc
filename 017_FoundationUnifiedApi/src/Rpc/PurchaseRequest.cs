/*
 * Holds a purchase request as a Protocol Buffers message with six fields (two nested messages,
 * three strings and an enum) and keeps any fields it does not recognise in an unknown-field set,
 * so they survive a parse and re-serialise round trip. Parsing goes through the static Parser or
 * MergeFrom(CodedInputStream), which hand off to InternalMergeFrom. Writing goes through WriteTo,
 * which hands off to InternalWriteTo, and CalculateSize must agree byte for byte with what
 * InternalWriteTo emits. Fields holding their default (null message, empty string, UndefinedType)
 * are skipped on the wire, in hashing and when merging. Beyond serialisation, the class adds 45
 * seconds to the base timeout inflation and exposes a fixed resource path.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Rpc {
#region Messages
/// <summary>
/// Derives from AbstractRequest and names PurchaseResponse as its paired response type through
/// IRequestMessage.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.8.0")]
internal sealed class PurchaseRequest : AbstractRequest, pb::IMessage<PurchaseRequest>, pb::IBufferMessage, IRequestMessage<PurchaseRequest, PurchaseResponse> {
  /// <summary>
  /// One parser is shared by all callers; its factory builds a blank instance, which parsing then
  /// fills in.
  /// </summary>
  private static readonly pb::MessageParser<PurchaseRequest> _parser = new pb::MessageParser<PurchaseRequest>(() => new PurchaseRequest());
  /// <summary>
  /// Collects fields read from the wire whose tags this class does not handle; it stays null until
  /// the first such field, and every method below treats null as empty.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<PurchaseRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looks up this message's schema by its position (20) in the file descriptor's message list,
    // so the index depends on the order of messages in that schema.
    get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[20]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public PurchaseRequest() {
    // Strings start as empty rather than null, so the Length checks elsewhere never meet null; the
    // enum starts at UndefinedType from its field initializer, and the nested messages start as
    // null.
    payload_ = "";
    plan_ = "";
    vendorPlanId_ = "";
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public PurchaseRequest(PurchaseRequest other) : this() {
    // Nested messages are cloned so the copy never shares mutable state with the source; strings
    // and the enum are copied directly, since strings are immutable.
    deviceInfo_ = other.deviceInfo_ != null ? other.deviceInfo_.Clone() : null;
    payload_ = other.payload_;
    purchaseType_ = other.purchaseType_;
    creditCardData_ = other.creditCardData_ != null ? other.creditCardData_.Clone() : null;
    plan_ = other.plan_;
    vendorPlanId_ = other.vendorPlanId_;
    // The unknown fields are copied too, so re-serialising the copy reproduces them.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public PurchaseRequest Clone() {
    return new PurchaseRequest(this);
  }

  /// <summary>Field number for the "deviceInfo" field.</summary>
  public const int DeviceInfoFieldNumber = 1;
  /// <summary>
  /// Null means absent: InternalWriteTo skips it, and MergeFrom creates an instance only when the
  /// source has one.
  /// </summary>
  private DeviceInfo deviceInfo_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DeviceInfo DeviceInfo {
    get { return deviceInfo_; }
    set {
      deviceInfo_ = value;
    }
  }

  /// <summary>Field number for the "payload" field.</summary>
  public const int PayloadFieldNumber = 2;
  private string payload_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Payload {
    get { return payload_; }
    set {
      // Rejects null with an ArgumentNullException; to clear the field, assign an empty string,
      // which also keeps it off the wire.
      payload_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "purchaseType" field.</summary>
  public const int PurchaseTypeFieldNumber = 3;
  /// <summary>
  /// Defaults to UndefinedType (0), the value treated as unset everywhere below.
  /// </summary>
  private global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Types.Type purchaseType_ = global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Types.Type.UndefinedType;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Types.Type PurchaseType {
    get { return purchaseType_; }
    set {
      purchaseType_ = value;
    }
  }

  /// <summary>Field number for the "creditCardData" field.</summary>
  public const int CreditCardDataFieldNumber = 4;
  private global::Foundation.UnifiedApi.Rpc.CreditCard creditCardData_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Foundation.UnifiedApi.Rpc.CreditCard CreditCardData {
    get { return creditCardData_; }
    set {
      creditCardData_ = value;
    }
  }

  /// <summary>Field number for the "plan" field.</summary>
  public const int PlanFieldNumber = 5;
  private string plan_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Plan {
    get { return plan_; }
    set {
      // Same null rule as Payload: empty string, not null, means unset.
      plan_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "vendorPlanId" field.</summary>
  public const int VendorPlanIdFieldNumber = 6;
  private string vendorPlanId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string VendorPlanId {
    get { return vendorPlanId_; }
    set {
      // Same null rule as Payload and Plan.
      vendorPlanId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as PurchaseRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(PurchaseRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // object.Equals handles the case where either nested message is null before calling the nested
    // message's own Equals.
    if (!object.Equals(DeviceInfo, other.DeviceInfo)) return false;
    if (Payload != other.Payload) return false;
    if (PurchaseType != other.PurchaseType) return false;
    if (!object.Equals(CreditCardData, other.CreditCardData)) return false;
    if (Plan != other.Plan) return false;
    if (VendorPlanId != other.VendorPlanId) return false;
    // Unknown fields count too, so two messages with identical known fields but different
    // unrecognised data are unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each non-default field, skipping the same defaults the
    // writer skips, so messages that Equals calls equal also hash alike.
    int hash = 1;
    if (deviceInfo_ != null) hash ^= DeviceInfo.GetHashCode();
    if (Payload.Length != 0) hash ^= Payload.GetHashCode();
    if (PurchaseType != global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Types.Type.UndefinedType) hash ^= PurchaseType.GetHashCode();
    if (creditCardData_ != null) hash ^= CreditCardData.GetHashCode();
    if (Plan.Length != 0) hash ^= Plan.GetHashCode();
    if (VendorPlanId.Length != 0) hash ^= VendorPlanId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as JSON text for logs and debugging output.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage routes back into InternalWriteTo through IBufferMessage.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (deviceInfo_ != null) {
      // Each tag is the field number shifted left three bits plus the wire type: field 1 with
      // length-delimited type 2 gives 1*8+2 = 10, and the same rule gives 18, 34, 42 and 50 for
      // fields 2, 4, 5 and 6.
      output.WriteRawTag(10);
      output.WriteMessage(DeviceInfo);
    }
    if (Payload.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(Payload);
    }
    if (PurchaseType != global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Types.Type.UndefinedType) {
      // Field 3 uses varint wire type 0, so its tag is 3*8+0 = 24; the enum is written as its
      // integer value.
      output.WriteRawTag(24);
      output.WriteEnum((int) PurchaseType);
    }
    if (creditCardData_ != null) {
      output.WriteRawTag(34);
      output.WriteMessage(CreditCardData);
    }
    if (Plan.Length != 0) {
      output.WriteRawTag(42);
      output.WriteString(Plan);
    }
    if (VendorPlanId.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(VendorPlanId);
    }
    if (_unknownFields != null) {
      // Unknown fields go last, so the known fields appear in field-number order followed by
      // whatever was preserved from parsing.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Every tag here fits in one byte because field numbers below 16 encode in a single varint
    // byte, hence the constant 1; the Compute helpers add the length prefix for messages and
    // strings. For example, a Plan of "gold" adds 1 + (1 + 4) = 6 bytes.
    int size = 0;
    if (deviceInfo_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeviceInfo);
    }
    if (Payload.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Payload);
    }
    if (PurchaseType != global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Types.Type.UndefinedType) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PurchaseType);
    }
    if (creditCardData_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(CreditCardData);
    }
    if (Plan.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Plan);
    }
    if (VendorPlanId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(VendorPlanId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(PurchaseRequest other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Nested messages merge field by field instead of being replaced, and a target is created only
    // when the source has one; the source instance is never stored, so later changes to it do not
    // reach this message.
    if (other.deviceInfo_ != null) {
      if (deviceInfo_ == null) {
        DeviceInfo = new global::Foundation.UnifiedApi.Rpc.DeviceInfo();
      }
      DeviceInfo.MergeFrom(other.DeviceInfo);
    }
    // Scalars overwrite only when the source holds a non-default value: merging a source with Plan
    // "" into one with Plan "gold" keeps "gold".
    if (other.Payload.Length != 0) {
      Payload = other.Payload;
    }
    if (other.PurchaseType != global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Types.Type.UndefinedType) {
      PurchaseType = other.PurchaseType;
    }
    if (other.creditCardData_ != null) {
      if (creditCardData_ == null) {
        CreditCardData = new global::Foundation.UnifiedApi.Rpc.CreditCard();
      }
      CreditCardData.MergeFrom(other.CreditCardData);
    }
    if (other.Plan.Length != 0) {
      Plan = other.Plan;
    }
    if (other.VendorPlanId.Length != 0) {
      VendorPlanId = other.VendorPlanId;
    }
    // Unknown fields from both sides are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage routes into InternalMergeFrom, so reading into a non-empty instance merges
    // with what it already holds.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag yields 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any tag not listed, including a known field number with an unexpected wire type, is
          // kept in the unknown-field set rather than dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // If the field appears more than once, later occurrences merge into the instance created
          // by the first, as the protobuf rule for repeated message fields requires.
          if (deviceInfo_ == null) {
            DeviceInfo = new global::Foundation.UnifiedApi.Rpc.DeviceInfo();
          }
          input.ReadMessage(DeviceInfo);
          break;
        }
        case 18: {
          // A repeated string field simply overwrites, so the last occurrence wins.
          Payload = input.ReadString();
          break;
        }
        case 24: {
          // The integer read is cast without a range check, so numbers outside the declared
          // members survive as raw enum values.
          PurchaseType = (global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Types.Type) input.ReadEnum();
          break;
        }
        case 34: {
          if (creditCardData_ == null) {
            CreditCardData = new global::Foundation.UnifiedApi.Rpc.CreditCard();
          }
          input.ReadMessage(CreditCardData);
          break;
        }
        case 42: {
          Plan = input.ReadString();
          break;
        }
        case 50: {
          VendorPlanId = input.ReadString();
          break;
        }
      }
    }
  }

  /// <summary>Container for nested types declared in the PurchaseRequest message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
    /// <summary>
    /// Zero is the unset value: it is never written, and MergeFrom never copies it over another
    /// value. The OriginalName attributes keep the schema names used when formatting as JSON.
    /// </summary>
    internal enum Type {
      [pbr::OriginalName("UNDEFINED_Type")] UndefinedType = 0,
      [pbr::OriginalName("APP_STORE")] AppStore = 1,
      [pbr::OriginalName("CREDIT_CARD")] CreditCard = 2,
      [pbr::OriginalName("PAYPAL")] Paypal = 3,
      [pbr::OriginalName("GOOGLE_PLAY")] GooglePlay = 4,
      [pbr::OriginalName("WIN_STORE")] WinStore = 5,
      [pbr::OriginalName("AMAZON")] Amazon = 6,
    }

  }
  #endregion
  /// <summary>
  /// Extends the base class's timeout inflation by a fixed 45 seconds; the base value comes from
  /// AbstractRequest.
  /// </summary>
  public override global::System.TimeSpan TimeoutInflation { get { return base.TimeoutInflation + global::System.TimeSpan.FromSeconds(45); } }
  /// <summary>
  /// Returns the same constant path for every instance, whatever the field values.
  /// </summary>
  public string Resource { get { return "/v1.0/purchase"; } }
}
}

#endregion Designer generated code
