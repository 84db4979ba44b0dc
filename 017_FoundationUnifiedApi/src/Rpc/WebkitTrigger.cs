/*
 * Holds one protocol-buffers message with five scalar fields: a trigger-kind enum, a URL, an
 * integer interval and two test-label strings. A field at its default value (enum zero, empty
 * string or 0) is never written and never overwrites another value on merge. Writing runs from
 * WriteTo through WriteRawMessage into InternalWriteTo, and parsing runs from Parser or
 * MergeFrom(CodedInputStream) through ReadRawMessage into InternalMergeFrom. CalculateSize must
 * count exactly the bytes InternalWriteTo emits. Tags the reader does not recognise are kept in
 * _unknownFields and written back after the known fields, so they survive a round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021, 8981
namespace Foundation.UnifiedApi.Rpc {

  /// <summary>Value of the WebkitTrigger message.</summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  internal sealed class WebkitTrigger : pb::IMessage<WebkitTrigger>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory builds a fresh empty instance for each parse, so parsed messages
    /// never share state.
    /// </summary>
    private static readonly pb::MessageParser<WebkitTrigger> _parser = new pb::MessageParser<WebkitTrigger>(() => new WebkitTrigger());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, so every use below either checks
    /// for null or goes through UnknownFieldSet helpers that accept null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<WebkitTrigger> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // The index must match this message's position among the reflection descriptor's message
      // types; any other slot would describe a different message.
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public WebkitTrigger() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public WebkitTrigger(WebkitTrigger other) : this() {
      // Strings are immutable, so copying the references is enough, but the unknown-field set is
      // cloned so the copy and the source never share a mutable set.
      type_ = other.type_;
      url_ = other.url_;
      interval_ = other.interval_;
      testId_ = other.testId_;
      testGroup_ = other.testGroup_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public WebkitTrigger Clone() {
      return new WebkitTrigger(this);
    }

    /// <summary>Field number for the "Type" field.</summary>
    public const int TypeFieldNumber = 1;
    /// <summary>
    /// The zero enum value stands for "unset": it is skipped when writing, hashing and merging.
    /// </summary>
    private global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType type_ = global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType.UndefinedWebkitTriggerType;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "Url" field.</summary>
    public const int UrlFieldNumber = 2;
    private string url_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Url {
      get { return url_; }
      set {
        // CheckNotNull throws on null, so Url is never null; hashing, sizing and writing read
        // Url.Length without a null check.
        url_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Interval" field.</summary>
    public const int IntervalFieldNumber = 3;
    /// <summary>
    /// Zero means absent: a message with Interval 0 writes no bytes for this field.
    /// </summary>
    private int interval_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Interval {
      get { return interval_; }
      set {
        interval_ = value;
      }
    }

    /// <summary>Field number for the "TestId" field.</summary>
    public const int TestIdFieldNumber = 4;
    private string testId_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string TestId {
      get { return testId_; }
      set {
        testId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "TestGroup" field.</summary>
    public const int TestGroupFieldNumber = 5;
    private string testGroup_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string TestGroup {
      get { return testGroup_; }
      set {
        testGroup_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // The as-cast yields null for any other type, and the typed overload returns false for null.
      return Equals(other as WebkitTrigger);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(WebkitTrigger other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Type != other.Type) return false;
      if (Url != other.Url) return false;
      if (Interval != other.Interval) return false;
      if (TestId != other.TestId) return false;
      if (TestGroup != other.TestGroup) return false;
      // The static Equals returns true when both sets are null, so two messages without unknown
      // fields compare equal on their known fields alone.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Only non-default fields are mixed in, matching Equals; for example, a message with only
      // Interval 5 hashes to 1 ^ 5 = 4.
      int hash = 1;
      if (Type != global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType.UndefinedWebkitTriggerType) hash ^= Type.GetHashCode();
      if (Url.Length != 0) hash ^= Url.GetHashCode();
      if (Interval != 0) hash ^= Interval.GetHashCode();
      if (TestId.Length != 0) hash ^= TestId.GetHashCode();
      if (TestGroup.Length != 0) hash ^= TestGroup.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Gives the JSON diagnostic form, useful for logging but not for parsing back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage hands the stream's buffer to InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Type != global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType.UndefinedWebkitTriggerType) {
        // Each tag is the field number shifted left three bits plus the wire type: 1<<3|0 = 8
        // here, then 18, 24, 34 and 42 for fields 2 to 5, written in ascending field order.
        output.WriteRawTag(8);
        output.WriteEnum((int) Type);
      }
      if (Url.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Url);
      }
      if (Interval != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Interval);
      }
      if (TestId.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(TestId);
      }
      if (TestGroup.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(TestGroup);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, after every known field.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Type != global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType.UndefinedWebkitTriggerType) {
        // Each known tag costs one byte because field numbers below 16 fit in a single varint
        // byte.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (Url.Length != 0) {
        // The string size includes its length prefix; for example, Url "abc" adds 1 + (1 + 3) = 5
        // bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Url);
      }
      if (Interval != 0) {
        // A negative Interval is sign-extended to a ten-byte varint, while 300 takes two bytes,
        // giving 3 in total here.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Interval);
      }
      if (TestId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TestId);
      }
      if (TestGroup.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TestGroup);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(WebkitTrigger other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only set fields are copied, so merging can never reset a field of this message back to its
      // default.
      if (other.Type != global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType.UndefinedWebkitTriggerType) {
        Type = other.Type;
      }
      if (other.Url.Length != 0) {
        Url = other.Url;
      }
      if (other.Interval != 0) {
        Interval = other.Interval;
      }
      if (other.TestId.Length != 0) {
        TestId = other.TestId;
      }
      if (other.TestGroup.Length != 0) {
        TestGroup = other.TestGroup;
      }
      // The unknown fields of both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below lands here, including a known field number with an
            // unexpected wire type; for example, tag 10 (field 1, length-delimited) is stored as
            // unknown.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The integer is cast without range checks, so a value such as 7 is kept as an unnamed
            // enum value and written back unchanged.
            Type = (global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType) input.ReadEnum();
            break;
          }
          case 18: {
            // If a field occurs more than once, the last occurrence wins.
            Url = input.ReadString();
            break;
          }
          case 24: {
            Interval = input.ReadInt32();
            break;
          }
          case 34: {
            TestId = input.ReadString();
            break;
          }
          case 42: {
            TestGroup = input.ReadString();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the WebkitTrigger message type.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// The zero member is the default and marks the field as unset; the OriginalName attributes
      /// give the names that JSON formatting uses.
      /// </summary>
      internal enum WebkitTriggerType {
        [pbr::OriginalName("UNDEFINED_WebkitTriggerType")] UndefinedWebkitTriggerType = 0,
        [pbr::OriginalName("ON_LAUNCH_FREE")] OnLaunchFree = 1,
        [pbr::OriginalName("ON_LAUNCH_PREMIUM")] OnLaunchPremium = 2,
        [pbr::OriginalName("ON_SUBSCRIPTION_CANCEL_BY_APP_STORE")] OnSubscriptionCancelByAppStore = 3,
        [pbr::OriginalName("ON_MANUAL_CONNECT")] OnManualConnect = 4,
      }
    }
    #endregion
  }
}
