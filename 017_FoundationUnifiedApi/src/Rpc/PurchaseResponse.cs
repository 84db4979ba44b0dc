#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Rpc {

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.8.0")]
  internal sealed class PurchaseResponse : AbstractResponse<PurchaseResponse>, pb::IMessage<PurchaseResponse>, pb::IBufferMessage, IResponseMessage<PurchaseResponse>, IResponseMessage {
    /// <summary>
    /// One parser instance is shared by all callers and creates a new PurchaseResponse for each
    /// parse.
    /// </summary>
    private static readonly pb::MessageParser<PurchaseResponse> _parser = new pb::MessageParser<PurchaseResponse>(() => new PurchaseResponse());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PurchaseResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 22 is this message's position among the message types in
      // UnifiedApiReflection.Descriptor. It must stay in step with that descriptor's ordering.
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[22]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PurchaseResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PurchaseResponse(PurchaseResponse other) : this() {
      // Embedded messages are cloned so the copy never shares mutable state with other. Strings,
      // bools, the enum and the uint are copied by value or are immutable.
      responseStatus_ = other.responseStatus_ != null ? other.responseStatus_.Clone() : null;
      alreadyProcessed_ = other.alreadyProcessed_;
      userStatus_ = other.userStatus_ != null ? other.userStatus_.Clone() : null;
      token_ = other.token_;
      purchaseStatus_ = other.purchaseStatus_;
      upsellData_ = other.upsellData_ != null ? other.upsellData_.Clone() : null;
      transactionId_ = other.transactionId_;
      declineReason_ = other.declineReason_;
      wlId_ = other.wlId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PurchaseResponse Clone() {
      // Produces a deep copy through the copy constructor.
      return new PurchaseResponse(this);
    }

    /// <summary>Field number for the "ResponseStatus" field.</summary>
    public const int ResponseStatusFieldNumber = 1;
    private global::Foundation.UnifiedApi.Rpc.ResponseStatus responseStatus_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Foundation.UnifiedApi.Rpc.ResponseStatus ResponseStatus {
      get { return responseStatus_; }
      set {
        responseStatus_ = value;
      }
    }

    /// <summary>Field number for the "AlreadyProcessed" field.</summary>
    public const int AlreadyProcessedFieldNumber = 2;
    private bool alreadyProcessed_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AlreadyProcessed {
      get { return alreadyProcessed_; }
      set {
        alreadyProcessed_ = value;
      }
    }

    /// <summary>Field number for the "UserStatus" field.</summary>
    public const int UserStatusFieldNumber = 3;
    private global::Foundation.UnifiedApi.Rpc.UserStatus userStatus_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Foundation.UnifiedApi.Rpc.UserStatus UserStatus {
      get { return userStatus_; }
      set {
        userStatus_ = value;
      }
    }

    /// <summary>Field number for the "Token" field.</summary>
    public const int TokenFieldNumber = 4;
    private string token_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Token {
      get { return token_; }
      set {
        // Null is rejected with an ArgumentNullException whose parameter name comes from
        // StringTable. Because of this, Token, TransactionId and WlId are never null, and the
        // Length checks elsewhere cannot throw.
        token_ = pb::ProtoPreconditions.CheckNotNull(value, StringTable.Get(2110));
      }
    }

    /// <summary>Field number for the "PurchaseStatus" field.</summary>
    public const int PurchaseStatusFieldNumber = 5;
    private global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Types.PurchaseStatus purchaseStatus_ = global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Types.PurchaseStatus.UndefinedPurchaseStatus;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Types.PurchaseStatus PurchaseStatus {
      get { return purchaseStatus_; }
      set {
        purchaseStatus_ = value;
      }
    }

    /// <summary>Field number for the "UpsellData" field.</summary>
    public const int UpsellDataFieldNumber = 6;
    private global::Foundation.UnifiedApi.Rpc.UpsellData upsellData_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Foundation.UnifiedApi.Rpc.UpsellData UpsellData {
      get { return upsellData_; }
      set {
        upsellData_ = value;
      }
    }

    /// <summary>Field number for the "TransactionId" field.</summary>
    public const int TransactionIdFieldNumber = 7;
    private string transactionId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TransactionId {
      get { return transactionId_; }
      set {
        transactionId_ = pb::ProtoPreconditions.CheckNotNull(value, StringTable.Get(2110));
      }
    }

    /// <summary>Field number for the "DeclineReason" field.</summary>
    public const int DeclineReasonFieldNumber = 8;
    private uint declineReason_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint DeclineReason {
      get { return declineReason_; }
      set {
        declineReason_ = value;
      }
    }

    /// <summary>Field number for the "WlId" field.</summary>
    public const int WlIdFieldNumber = 9;
    private string wlId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string WlId {
      get { return wlId_; }
      set {
        wlId_ = pb::ProtoPreconditions.CheckNotNull(value, StringTable.Get(2110));
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any non-PurchaseResponse argument becomes null through the as cast, so the result is
      // false.
      return Equals(other as PurchaseResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PurchaseResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Embedded messages compare by value through their own Equals, and two nulls are equal.
      if (!object.Equals(ResponseStatus, other.ResponseStatus)) return false;
      if (AlreadyProcessed != other.AlreadyProcessed) return false;
      if (!object.Equals(UserStatus, other.UserStatus)) return false;
      if (Token != other.Token) return false;
      if (PurchaseStatus != other.PurchaseStatus) return false;
      if (!object.Equals(UpsellData, other.UpsellData)) return false;
      if (TransactionId != other.TransactionId) return false;
      if (DeclineReason != other.DeclineReason) return false;
      if (WlId != other.WlId) return false;
      // Unknown fields count too, so two messages with identical known fields but different
      // unparsed data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Only fields that differ from their default contribute, matching the fields that
      // serialization writes. Equal messages therefore hash equally.
      int hash = 1;
      if (responseStatus_ != null) hash ^= ResponseStatus.GetHashCode();
      // Comparing to false mirrors the serialization rule, so only a true value contributes to the
      // hash.
      if (AlreadyProcessed != false) hash ^= AlreadyProcessed.GetHashCode();
      if (userStatus_ != null) hash ^= UserStatus.GetHashCode();
      if (Token.Length != 0) hash ^= Token.GetHashCode();
      if (PurchaseStatus != global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Types.PurchaseStatus.UndefinedPurchaseStatus) hash ^= PurchaseStatus.GetHashCode();
      if (upsellData_ != null) hash ^= UpsellData.GetHashCode();
      if (TransactionId.Length != 0) hash ^= TransactionId.GetHashCode();
      if (DeclineReason != 0) hash ^= DeclineReason.GetHashCode();
      if (WlId.Length != 0) hash ^= WlId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Delegates to InternalWriteTo through the buffer-based writer.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order, with unknown fields last. Each raw tag
      // is (field number << 3) | wire type. For example, ResponseStatus is field 1 and
      // length-delimited (type 2), giving 1 << 3 | 2 = 10. AlreadyProcessed is field 2 and a
      // varint (type 0), giving 16.
      if (responseStatus_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(ResponseStatus);
      }
      // Proto3 defaults (false, empty string, 0, UndefinedPurchaseStatus) are never written, so a
      // reader cannot tell an explicit default from an unset field.
      if (AlreadyProcessed != false) {
        output.WriteRawTag(16);
        output.WriteBool(AlreadyProcessed);
      }
      if (userStatus_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(UserStatus);
      }
      if (Token.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Token);
      }
      // Enums are written as their int value with varint wire type, so field 5 uses tag 5 << 3 =
      // 40.
      if (PurchaseStatus != global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Types.PurchaseStatus.UndefinedPurchaseStatus) {
        output.WriteRawTag(40);
        output.WriteEnum((int) PurchaseStatus);
      }
      if (upsellData_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(UpsellData);
      }
      if (TransactionId.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(TransactionId);
      }
      // DeclineReason uses a varint of one to five bytes depending on magnitude, under tag 8 << 3
      // = 64.
      if (DeclineReason != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(DeclineReason);
      }
      if (WlId.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(WlId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Every tag here fits in one byte because all field numbers are at most 15, hence the
      // leading 1 in each term. This must match InternalWriteTo exactly, or length prefixes
      // written by enclosing messages will be wrong.
      int size = 0;
      if (responseStatus_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseStatus);
      }
      if (AlreadyProcessed != false) {
        // One byte for tag 16 plus one byte for the varint-encoded bool.
        size += 1 + 1;
      }
      if (userStatus_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserStatus);
      }
      if (Token.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Token);
      }
      if (PurchaseStatus != global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Types.PurchaseStatus.UndefinedPurchaseStatus) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PurchaseStatus);
      }
      if (upsellData_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UpsellData);
      }
      if (TransactionId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TransactionId);
      }
      if (DeclineReason != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DeclineReason);
      }
      if (WlId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(WlId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PurchaseResponse other) {
      // A null source is ignored rather than throwing.
      if (other == null) {
        return;
      }
      // Embedded messages are merged field by field into a fresh or existing instance, so this
      // object never shares them with other.
      if (other.responseStatus_ != null) {
        if (responseStatus_ == null) {
          ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
        }
        ResponseStatus.MergeFrom(other.ResponseStatus);
      }
      // Scalars and strings are copied only when other holds a non-default value. A merge
      // therefore cannot reset a field back to false, empty, 0 or UndefinedPurchaseStatus.
      if (other.AlreadyProcessed != false) {
        AlreadyProcessed = other.AlreadyProcessed;
      }
      if (other.userStatus_ != null) {
        if (userStatus_ == null) {
          UserStatus = new global::Foundation.UnifiedApi.Rpc.UserStatus();
        }
        UserStatus.MergeFrom(other.UserStatus);
      }
      if (other.Token.Length != 0) {
        Token = other.Token;
      }
      if (other.PurchaseStatus != global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Types.PurchaseStatus.UndefinedPurchaseStatus) {
        PurchaseStatus = other.PurchaseStatus;
      }
      if (other.upsellData_ != null) {
        if (upsellData_ == null) {
          UpsellData = new global::Foundation.UnifiedApi.Rpc.UpsellData();
        }
        UpsellData.MergeFrom(other.UpsellData);
      }
      if (other.TransactionId.Length != 0) {
        TransactionId = other.TransactionId;
      }
      if (other.DeclineReason != 0) {
        DeclineReason = other.DeclineReason;
      }
      if (other.WlId.Length != 0) {
        WlId = other.WlId;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to InternalMergeFrom. Fields read from the stream are merged into the current
      // values, not applied to a cleared message.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of this message's data, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Tags not handled below, including known field numbers with an unexpected wire type,
            // are kept in _unknownFields. They are written back out by InternalWriteTo and take
            // part in Equals.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated occurrence of field 1 is merged into the existing ResponseStatus rather
            // than replacing it, as the protobuf format requires for embedded messages.
            if (responseStatus_ == null) {
              ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
            }
            input.ReadMessage(ResponseStatus);
            break;
          }
          case 16: {
            AlreadyProcessed = input.ReadBool();
            break;
          }
          case 26: {
            if (userStatus_ == null) {
              UserStatus = new global::Foundation.UnifiedApi.Rpc.UserStatus();
            }
            input.ReadMessage(UserStatus);
            break;
          }
          case 34: {
            Token = input.ReadString();
            break;
          }
          case 40: {
            // Numbers with no matching PurchaseStatus member are not rejected; they are kept as
            // the raw value cast to the enum.
            PurchaseStatus = (global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Types.PurchaseStatus) input.ReadEnum();
            break;
          }
          case 50: {
            if (upsellData_ == null) {
              UpsellData = new global::Foundation.UnifiedApi.Rpc.UpsellData();
            }
            input.ReadMessage(UpsellData);
            break;
          }
          case 58: {
            TransactionId = input.ReadString();
            break;
          }
          case 64: {
            DeclineReason = input.ReadUInt32();
            break;
          }
          case 74: {
            WlId = input.ReadString();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Adds no purchase-specific error detection and reports only what the base response finds.
    /// </summary>
    public override bool TryGetErrorInfo(out int code, out string message) {
      if (base.TryGetErrorInfo(out code, out message)) {
        return true;
      }
      return false;
    }

    #region Nested types
    /// <summary>Container for nested types declared in the PurchaseResponse message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      /// <summary>
      /// Value 0 is the proto3 default, so UndefinedPurchaseStatus is never serialized and is what
      /// a reader sees when field 5 is absent.
      /// </summary>
      internal enum PurchaseStatus {
        [pbr::OriginalName("UNDEFINED_PurchaseStatus")] UndefinedPurchaseStatus = 0,
        [pbr::OriginalName("SUCCESS")] Success = 1,
        [pbr::OriginalName("DECLINE")] Decline = 2,
        [pbr::OriginalName("DECLINE_SECOND_OPTIN")] DeclineSecondOptin = 3,
        [pbr::OriginalName("ADDRESS_REQUESTED")] AddressRequested = 4,
        [pbr::OriginalName("ERROR")] Error = 5,
        [pbr::OriginalName("NO_PLAN")] NoPlan = 6,
        [pbr::OriginalName("PLAN_NOT_FOUND")] PlanNotFound = 7,
        [pbr::OriginalName("NO_CC_DATA")] NoCcData = 8,
        [pbr::OriginalName("BAD_EMAIL")] BadEmail = 9,
        [pbr::OriginalName("BAD_CC_NUM")] BadCcNum = 10,
        [pbr::OriginalName("BAD_CC_CVN")] BadCcCvn = 11,
        [pbr::OriginalName("BAD_CC_HOLDER_NAME")] BadCcHolderName = 12,
        [pbr::OriginalName("BAD_CC_EXP_YEAR")] BadCcExpYear = 13,
        [pbr::OriginalName("BAD_CC_EXP_MONTH")] BadCcExpMonth = 14,
        [pbr::OriginalName("RESTRICTED_COUNTRY")] RestrictedCountry = 15,
        [pbr::OriginalName("BAD_ZIP")] BadZip = 16,
      }

    }
    #endregion

  }
}

#endregion Designer generated code
