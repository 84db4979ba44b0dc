/*
 * Holds a protobuf message describing a bandwidth cooldown: two flags, a minute count, a start
 * Timestamp and a byte count, plus any unrecognized fields read from the wire. Writing goes from
 * WriteTo into InternalWriteTo, and parsing goes from MergeFrom(CodedInputStream) into
 * InternalMergeFrom, both through the IBufferMessage path. CalculateSize must match
 * InternalWriteTo byte for byte. Fields holding their default (false, zero, null) are neither
 * written nor counted, and MergeFrom(other) copies only non-default values. The Timestamp is the
 * only reference-type field; Clone deep-copies it, and merges fold into it instead of replacing
 * it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Rpc {

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.8.0")]
  internal sealed class BandwidthCooldown : global::Google.Protobuf.IMessage<BandwidthCooldown> , global::Google.Protobuf.IMessage , global::System.IEquatable<BandwidthCooldown> , global::Google.Protobuf.IDeepCloneable<BandwidthCooldown> , global::Google.Protobuf.IBufferMessage {
    /// <summary>
    /// The factory creates empty instances, which the parser then fills through MergeFrom.
    /// </summary>
    private static readonly global::Google.Protobuf.MessageParser<BandwidthCooldown> _parser = new global::Google.Protobuf.MessageParser<BandwidthCooldown>(() => new BandwidthCooldown());

    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in. It is kept so that writing the
    /// message back out does not drop data from a newer schema.
    /// </summary>
    private global::Google.Protobuf.UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.MessageParser<global::Foundation.UnifiedApi.Rpc.BandwidthCooldown> Parser {
      get { return _parser; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Reads entry 38 of the reflection descriptor's message list, so that position must stay
      // aligned with this message in the generated reflection class.
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[38]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BandwidthCooldown() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BandwidthCooldown(global::Foundation.UnifiedApi.Rpc.BandwidthCooldown other) : this() {
      isCooldownFeatureEnabled_ = other.isCooldownFeatureEnabled_;
      isCooldownActive_ = other.isCooldownActive_;
      cooldownMinutes_ = other.cooldownMinutes_;
      // Deep copy of the Timestamp. Sharing the instance would let a later merge into one copy
      // change the other.
      cooldownStartTime_ = other.cooldownStartTime_ != null ? other.cooldownStartTime_.Clone() : null;
      dataAfterCooldownBytes_ = other.dataAfterCooldownBytes_;
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Foundation.UnifiedApi.Rpc.BandwidthCooldown Clone() {
      return new global::Foundation.UnifiedApi.Rpc.BandwidthCooldown(this);
    }

    /// <summary>Field number for the "is_cooldown_feature_enabled" field.</summary>
    public const int IsCooldownFeatureEnabledFieldNumber = 1;
    private bool isCooldownFeatureEnabled_;
    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsCooldownFeatureEnabled {
      get { return isCooldownFeatureEnabled_; }
      set {
        isCooldownFeatureEnabled_ = value;
      }
    }

    /// <summary>Field number for the "is_cooldown_active" field.</summary>
    public const int IsCooldownActiveFieldNumber = 2;
    private bool isCooldownActive_;
    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsCooldownActive {
      get { return isCooldownActive_; }
      set {
        isCooldownActive_ = value;
      }
    }

    /// <summary>Field number for the "cooldown_minutes" field.</summary>
    public const int CooldownMinutesFieldNumber = 3;
    private uint cooldownMinutes_;
    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint CooldownMinutes {
      get { return cooldownMinutes_; }
      set {
        cooldownMinutes_ = value;
      }
    }

    /// <summary>Field number for the "cooldown_start_time" field.</summary>
    public const int CooldownStartTimeFieldNumber = 4;
    private global::Google.Protobuf.WellKnownTypes.Timestamp cooldownStartTime_;
    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp CooldownStartTime {
      get { return cooldownStartTime_; }
      set {
        // The setter accepts null, which clears the field. Writing, sizing and hashing then skip
        // it.
        cooldownStartTime_ = value;
      }
    }

    /// <summary>Field number for the "data_after_cooldown_bytes" field.</summary>
    public const int DataAfterCooldownBytesFieldNumber = 5;
    private ulong dataAfterCooldownBytes_;
    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong DataAfterCooldownBytes {
      get { return dataAfterCooldownBytes_; }
      set {
        dataAfterCooldownBytes_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast yields null for any other type, and the typed overload returns false for null.
      return Equals(other as global::Foundation.UnifiedApi.Rpc.BandwidthCooldown);
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(global::Foundation.UnifiedApi.Rpc.BandwidthCooldown other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (IsCooldownFeatureEnabled != other.IsCooldownFeatureEnabled) return false;
      if (IsCooldownActive != other.IsCooldownActive) return false;
      if (CooldownMinutes != other.CooldownMinutes) return false;
      // object.Equals treats two nulls as equal and one null as unequal. Otherwise it defers to
      // the Timestamp's own value equality.
      if (!object.Equals(CooldownStartTime, other.CooldownStartTime)) return false;
      if (DataAfterCooldownBytes != other.DataAfterCooldownBytes) return false;
      // Unknown fields are compared too. Two messages with identical known values but different
      // unrecognized data are therefore unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs only non-default fields into a seed of 1. A message with every field at its default
      // hashes to 1.
      int hash = 1;
      if (IsCooldownFeatureEnabled != false) hash ^= IsCooldownFeatureEnabled.GetHashCode();
      if (IsCooldownActive != false) hash ^= IsCooldownActive.GetHashCode();
      if (CooldownMinutes != 0) hash ^= CooldownMinutes.GetHashCode();
      if (cooldownStartTime_ != null) hash ^= CooldownStartTime.GetHashCode();
      if (DataAfterCooldownBytes != 0UL) hash ^= DataAfterCooldownBytes.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number times 8 plus the wire type. Fields 1, 2, 3 and 5 are varints
      // (type 0), giving 8, 16, 24 and 40. Field 4 is length-delimited (type 2), giving 4*8+2 =
      // 34.
      if (IsCooldownFeatureEnabled != false) {
        output.WriteRawTag(8);
        output.WriteBool(IsCooldownFeatureEnabled);
      }
      if (IsCooldownActive != false) {
        output.WriteRawTag(16);
        output.WriteBool(IsCooldownActive);
      }
      if (CooldownMinutes != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(CooldownMinutes);
      }
      if (cooldownStartTime_ != null) {
        output.WriteRawTag(34);
        // Writes the nested message's length prefix followed by its bytes.
        output.WriteMessage(CooldownStartTime);
      }
      if (DataAfterCooldownBytes != 0UL) {
        output.WriteRawTag(40);
        output.WriteUInt64(DataAfterCooldownBytes);
      }
      // Unknown fields are emitted after the known ones, exactly as they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (IsCooldownFeatureEnabled != false) {
        // One tag byte plus one byte for the bool varint. Every tag here fits in one byte because
        // all field numbers are below 16.
        size += 1 + 1;
      }
      if (IsCooldownActive != false) {
        size += 1 + 1;
      }
      if (CooldownMinutes != 0) {
        // Varint length of the value. For example, 90 minutes takes 1 byte and 300 takes 2, so
        // this field adds 2 or 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(CooldownMinutes);
      }
      if (cooldownStartTime_ != null) {
        // Includes the nested message's length prefix as well as its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CooldownStartTime);
      }
      if (DataAfterCooldownBytes != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(DataAfterCooldownBytes);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Foundation.UnifiedApi.Rpc.BandwidthCooldown other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Because default values are skipped, a merge cannot reset a flag to false or a number to
      // zero. For example, if this has CooldownMinutes 30 and other has 0, the result keeps 30.
      if (other.IsCooldownFeatureEnabled != false) {
        IsCooldownFeatureEnabled = other.IsCooldownFeatureEnabled;
      }
      if (other.IsCooldownActive != false) {
        IsCooldownActive = other.IsCooldownActive;
      }
      if (other.CooldownMinutes != 0) {
        CooldownMinutes = other.CooldownMinutes;
      }
      if (other.cooldownStartTime_ != null) {
        // A fresh Timestamp is allocated when this one is absent, so other's instance is never
        // shared. The merge then copies only the non-default parts of other's Timestamp into it.
        if (cooldownStartTime_ == null) {
          CooldownStartTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        CooldownStartTime.MergeFrom(other.CooldownStartTime);
      }
      if (other.DataAfterCooldownBytes != 0UL) {
        DataAfterCooldownBytes = other.DataAfterCooldownBytes;
      }
      // Combines both sets of unknown fields, so data unrecognized by either side survives the
      // merge.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint num;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((num = input.ReadTag()) != 0) {
        switch (num) {
          default: {
            // Any tag not matched below goes here, including a known field number arriving with an
            // unexpected wire type. For example, field 1 sent length-delimited gives tag 10, not
            // 8.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          }
          case 8: {
            // For the scalar cases, a field that appears more than once keeps its last value.
            IsCooldownFeatureEnabled = input.ReadBool();
            break;
          }
          case 16: {
            IsCooldownActive = input.ReadBool();
            break;
          }
          case 24: {
            CooldownMinutes = input.ReadUInt32();
            break;
          }
          case 34: {
            // Repeated occurrences of field 4 merge into the same Timestamp instead of replacing
            // it, the same folding that MergeFrom(other) performs.
            if (cooldownStartTime_ == null) {
              CooldownStartTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(CooldownStartTime);
            break;
          }
          case 40: {
            // Read as an unsigned 64-bit varint, so values above the 32-bit range are kept intact.
            DataAfterCooldownBytes = input.ReadUInt64();
            break;
          }
        }
      }
    }
  }

}
#endregion Designer generated code
