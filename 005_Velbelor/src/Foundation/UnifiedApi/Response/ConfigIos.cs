/*
 * Holds a message of seven fields (two flags, two unsigned counters, a third flag, a list of
 * vendor enum values and a list of nested placement messages) and reads and writes it in the
 * protocol buffer wire format through the Google.ProtocolBuffers library. Both message types,
 * ConfigIos and its nested AdPlace, keep their data in private fields that only their own nested
 * Builder writes, so a built instance does not change through the public API. A Builder works
 * copy-on-write: it starts on the shared default instance or on a prototype, copies that into a
 * fresh instance on its first write, and BuildPartial freezes the instance and hands it out.
 * Parsing runs through Builder.MergeFrom, which maps wire tags, or field names found by binary
 * search, to fields, and keeps anything it cannot place in the unknown-field set that WriteTo
 * emits again. Serialized sizes are computed once per instance and cached, with -1 meaning not yet
 * computed.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;

namespace Foundation.UnifiedApi.Response {
  #region Messages

  /// <summary>
  /// Immutable once built: every field has a public getter but no setter, and the Builder below
  /// writes the private fields of its own result instance directly. DebuggerNonUserCode makes the
  /// debugger step over these members.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class ConfigIos : pb::GeneratedMessage<ConfigIos, ConfigIos.Builder> {
    /// <summary>
    /// Private, so new instances come only from the static constructor and from
    /// Builder.PrepareBuilder. It sets the non-zero defaults that an unset field reads as: both
    /// leading flags true, AdTimeout and AdAccountFlags 10, AdShowAfterRating true, while every
    /// has-flag stays false so WriteTo still leaves those fields out.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private ConfigIos() {
      global::RuntimeSupport.ModuleInitializer.Initialize();
      mixpanelEnabled_ = true;
      connectionDiagnostics_ = true;
      // Each instance gets its own empty lists; the default instance's lists are frozen by
      // MakeReadOnly in the static constructor, and builders append to a fresh instance's lists
      // rather than to these frozen ones.
      AdVendors_ = new pbc::PopsicleList<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdVendor>();
      AdPlaces_ = new pbc::PopsicleList<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace>();
      adTimeout_ = 10;
      adAccountFlags_ = 10;
      adShowAfterRating_ = true;
      // -1 marks the size cache as empty; SerializedSize and CalcSerializedSize test for exactly
      // this value before doing any work.
      memoizedSerializedSize = -1;
    }
    
    /// <summary>
    /// Shared frozen instance with no field set. Builders start on it without allocating, and both
    /// MergeFrom overloads compare against it by reference to skip a merge that could add nothing.
    /// </summary>
    private static readonly ConfigIos defaultInstance;
    
    /// <summary>
    /// Field names and wire tags as parallel arrays: the name at index i stands for the tag at
    /// index i. Array.BinarySearch in MergeFrom needs the names in ordinal order, so changing one
    /// array without the other, or breaking that order, sends name-based input to the wrong field.
    /// </summary>
    private static readonly string[] _configIosFieldNames;
    private static readonly uint[] _configIosFieldTags;
    
    public static ConfigIos DefaultInstance {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return defaultInstance; }
    }
    
    public override ConfigIos DefaultInstanceForType {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return DefaultInstance; }
    }
    
    protected override ConfigIos ThisMessage {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return this; }
    }
    
    /// <summary>
    /// The descriptor and the field accessor table live in the separate Proto.ConfigIos holder
    /// class; the library's reflection-based operations, such as the base MergeFrom for foreign
    /// message types, work through them.
    /// </summary>
    public static pbd::MessageDescriptor Descriptor {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return global::Foundation.UnifiedApi.Response.Proto.ConfigIos.ConfigIosDescriptor; }
    }
    
    protected override pb::FieldAccess.FieldAccessorTable<ConfigIos, ConfigIos.Builder> InternalFieldAccessors {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return global::Foundation.UnifiedApi.Response.Proto.ConfigIos.ConfigIosFieldAccessorTable; }
    }
    
    /// <summary>
    /// Field 1. Each scalar field pairs a has-flag with a value; the has-flag, not the value,
    /// decides whether WriteTo emits the field, whether CalcSerializedSize counts it and whether
    /// MergeFrom copies it.
    /// </summary>
    public const int MixpanelEnabledFieldNumber = 1;
    private bool hasMixpanelEnabled;
    private bool mixpanelEnabled_;
    /// <summary>
    /// False for a field that was never set or was cleared, even though MixpanelEnabled then still
    /// reads true from the constructor default.
    /// </summary>
    public bool HasMixpanelEnabled {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return hasMixpanelEnabled; }
    }
    public bool MixpanelEnabled {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return mixpanelEnabled_; }
    }
    
    /// <summary>
    /// Field 2, a flag with the same true default and the same has-flag rule as field 1.
    /// </summary>
    public const int ConnectionDiagnosticsFieldNumber = 2;
    private bool hasConnectionDiagnostics;
    private bool connectionDiagnostics_;
    public bool HasConnectionDiagnostics {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return hasConnectionDiagnostics; }
    }
    public bool ConnectionDiagnostics {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return connectionDiagnostics_; }
    }
    
    /// <summary>
    /// Field 3, a repeated enum with no has-flag: presence means a non-empty list. WriteTo puts
    /// each value under its own tag, and MergeFrom accepts both that layout and the packed one.
    /// </summary>
    public const int AdVendorsFieldNumber = 3;
    private pbc::PopsicleList<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdVendor> AdVendors_;
    /// <summary>
    /// Wraps the list in a read-only view, so callers can read the vendors through this property
    /// but not add or remove any.
    /// </summary>
    public scg::IList<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdVendor> AdVendorsList {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return pbc::Lists.AsReadOnly(AdVendors_); }
    }
    public int AdVendorsCount {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return AdVendors_.Count; }
    }
    /// <summary>
    /// An index outside 0..AdVendorsCount-1 throws from the list indexer.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdVendor GetAdVendors(int index) {
      return AdVendors_[index];
    }
    
    /// <summary>
    /// Field 4, a repeated nested message; IsInitialized requires every element to have its Place
    /// set.
    /// </summary>
    public const int AdPlacesFieldNumber = 4;
    private pbc::PopsicleList<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace> AdPlaces_;
    public scg::IList<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace> AdPlacesList {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return AdPlaces_; }
    }
    public int AdPlacesCount {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return AdPlaces_.Count; }
    }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace GetAdPlaces(int index) {
      return AdPlaces_[index];
    }
    
    /// <summary>
    /// Field 5, unsigned, reading 10 while unset. CLSCompliant(false) is there because uint is not
    /// part of the Common Language Specification.
    /// </summary>
    public const int AdTimeoutFieldNumber = 5;
    private bool hasAdTimeout;
    private uint adTimeout_;
    public bool HasAdTimeout {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return hasAdTimeout; }
    }
    [global::System.CLSCompliant(false)]
    public uint AdTimeout {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return adTimeout_; }
    }
    
    /// <summary>
    /// Field 6, unsigned as well and also reading 10 while unset; ClearAdAccountFlags in the
    /// Builder restores that same 10.
    /// </summary>
    public const int AdAccountFlagsFieldNumber = 6;
    private bool hasAdAccountFlags;
    private uint adAccountFlags_;
    public bool HasAdAccountFlags {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return hasAdAccountFlags; }
    }
    [global::System.CLSCompliant(false)]
    public uint AdAccountFlags {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return adAccountFlags_; }
    }
    
    /// <summary>
    /// Field 7, a flag that reads true while unset, like fields 1 and 2.
    /// </summary>
    public const int AdShowAfterRatingFieldNumber = 7;
    private bool hasAdShowAfterRating;
    private bool adShowAfterRating_;
    public bool HasAdShowAfterRating {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return hasAdShowAfterRating; }
    }
    public bool AdShowAfterRating {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return adShowAfterRating_; }
    }
    
    /// <summary>
    /// ConfigIos has no required field of its own, so only its AdPlace elements can make this
    /// false; an empty list passes. Example: two elements where the second lacks Place gives false
    /// at the second iteration.
    /// </summary>
    public override bool IsInitialized {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        foreach (ConfigIos.Types.AdPlace element in AdPlacesList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize first fills the size cache for this message and, through
      // ComputeMessageSize, for each AdPlace, whose sizes WriteMessageArray needs for the length
      // prefixes it writes.
      int size = SerializedSize;
      // The name index follows the ordinal order of the names array, not the field number: field 1
      // sits at index 6, field 4 at index 1 and field 6 at index 0, matching the tags 8, 34 and 48
      // in _configIosFieldTags.
      string[] field_names = _configIosFieldNames;
      // Fields go out in field-number order, each only when its has-flag is set or its list is
      // non-empty, so defaults never reach the wire.
      if (hasMixpanelEnabled) {
        output.WriteBool(1, field_names[6], MixpanelEnabled);
      }
      if (hasConnectionDiagnostics) {
        output.WriteBool(2, field_names[5], ConnectionDiagnostics);
      }
      if (AdVendors_.Count > 0) {
        // Each vendor goes out as its own tag-and-varint pair under tag 24, which is why
        // CalcSerializedSize counts one tag byte per element.
        output.WriteEnumArray(3, field_names[4], AdVendors_);
      }
      if (AdPlaces_.Count > 0) {
        output.WriteMessageArray(4, field_names[1], AdPlaces_);
      }
      if (hasAdTimeout) {
        output.WriteUInt32(5, field_names[3], AdTimeout);
      }
      if (hasAdAccountFlags) {
        output.WriteUInt32(6, field_names[0], AdAccountFlags);
      }
      if (hasAdShowAfterRating) {
        output.WriteBool(7, field_names[2], AdShowAfterRating);
      }
      // Unknown fields gathered while parsing are written last, so data this type cannot interpret
      // survives a parse-and-write round trip.
      UnknownFields.WriteTo(output);
    }
    
    /// <summary>
    /// Cached byte length of the encoded message, -1 until first computed.
    /// </summary>
    private int memoizedSerializedSize;
    public override int SerializedSize {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        // Fast path: once the cache holds a value, no field is walked again.
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        return CalcSerializedSize();
      }
    }
    /// <summary>
    /// Sums the encoded size field by field under the same conditions WriteTo uses; if one of the
    /// two methods changes without the other, the length prefix written for an AdPlace no longer
    /// matches its bytes.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasMixpanelEnabled) {
        // A set bool field costs 2 bytes here: one tag byte (8) plus one value byte.
        size += pb::CodedOutputStream.ComputeBoolSize(1, MixpanelEnabled);
      }
      if (hasConnectionDiagnostics) {
        size += pb::CodedOutputStream.ComputeBoolSize(2, ConnectionDiagnostics);
      }
      {
        // Example: vendors [ADMOB, FB] have varints 1 and 2, one byte each, so dataSize is 2;
        // adding one tag byte per element gives 4 bytes for the field.
        int dataSize = 0;
        if (AdVendors_.Count > 0) {
          foreach (ConfigIos.Types.AdVendor element in AdVendors_) {
            dataSize += pb::CodedOutputStream.ComputeEnumSizeNoTag((int) element);
          }
          size += dataSize;
          // One tag byte per element holds because tag 24 fits in a single varint byte; field
          // numbers up to 15 keep that true.
          size += 1 * AdVendors_.Count;
        }
      }
      // ComputeMessageSize counts the tag, the length prefix and the element's own SerializedSize,
      // so each element's cache is filled as a side effect.
      foreach (ConfigIos.Types.AdPlace element in AdPlacesList) {
        size += pb::CodedOutputStream.ComputeMessageSize(4, element);
      }
      if (hasAdTimeout) {
        // Example: AdTimeout 10 costs 2 bytes (tag 40 plus one varint byte); 300 needs two varint
        // bytes and costs 3.
        size += pb::CodedOutputStream.ComputeUInt32Size(5, AdTimeout);
      }
      if (hasAdAccountFlags) {
        size += pb::CodedOutputStream.ComputeUInt32Size(6, AdAccountFlags);
      }
      if (hasAdShowAfterRating) {
        size += pb::CodedOutputStream.ComputeBoolSize(7, AdShowAfterRating);
      }
      // Unknown fields count too, since WriteTo emits them after the known fields.
      size += UnknownFields.SerializedSize;
      // Stored so that later reads of SerializedSize, and the call at the top of WriteTo, return
      // at once.
      memoizedSerializedSize = size;
      return size;
    }
    
    /// <summary>
    /// Every ParseFrom overload creates a fresh Builder, merges the whole input and calls
    /// BuildParsed, which rejects a result failing IsInitialized, such as one holding an AdPlace
    /// without Place. The overloads taking an ExtensionRegistry pass it on to unknown-field
    /// parsing.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static ConfigIos ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static ConfigIos ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static ConfigIos ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static ConfigIos ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static ConfigIos ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static ConfigIos ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix and then parses only that many bytes, so several messages can
    /// follow one another in one stream.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static ConfigIos ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static ConfigIos ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static ConfigIos ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static ConfigIos ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes both lists in place so they reject later changes; the scalar fields have no public
    /// setters to lock. Returns this so the static constructor and BuildPartial can chain on it.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private ConfigIos MakeReadOnly() {
      AdVendors_.MakeReadOnly();
      AdPlaces_.MakeReadOnly();
      return this;
    }
    
    /// <summary>
    /// A new builder starts on the shared default instance and allocates a message only on its
    /// first write.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The builder shares this instance until its first write, so changing it never alters this
    /// message.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static Builder CreateBuilder(ConfigIos prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Numbered from 1. During parsing, a number with no member here does not enter
      /// AdVendorsList; MergeFrom keeps it as an unknown varint under field 3.
      /// </summary>
      public enum AdVendor {
        ADMOB = 1,
        FB = 2,
        ADCOLONY = 3,
      }
      
      /// <summary>
      /// Nested message with a Place field that IsInitialized requires and three optional fields,
      /// following the same frozen-instance and copy-on-write Builder pattern as ConfigIos.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class AdPlace : pb::GeneratedMessage<AdPlace, AdPlace.Builder> {
        /// <summary>
        /// Place defaults to VPN_ON with hasPlace false, so Place reads VPN_ON even when unset
        /// while IsInitialized still returns false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private AdPlace() {
          global::RuntimeSupport.ModuleInitializer.Initialize();
          place_ = global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place.VPN_ON;
          memoizedSerializedSize = -1;
        }
        
        /// <summary>
        /// Shared frozen AdPlace with no field set, used as the builders' starting point and as the
        /// prototype MergeFrom uses for each element of field 4.
        /// </summary>
        private static readonly AdPlace defaultInstance;
        
        /// <summary>
        /// Parallel to _adPlaceFieldTags and kept in ordinal order for Array.BinarySearch; name
        /// index i stands for tag index i.
        /// </summary>
        private static readonly string[] _adPlaceFieldNames;
        private static readonly uint[] _adPlaceFieldTags;
        
        public static AdPlace DefaultInstance {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return defaultInstance; }
        }
        
        public override AdPlace DefaultInstanceForType {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return DefaultInstance; }
        }
        
        protected override AdPlace ThisMessage {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return this; }
        }
        
        public static pbd::MessageDescriptor Descriptor {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return global::Foundation.UnifiedApi.Response.Proto.ConfigIos.AdPlaceDescriptor; }
        }
        
        protected override pb::FieldAccess.FieldAccessorTable<AdPlace, AdPlace.Builder> InternalFieldAccessors {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return global::Foundation.UnifiedApi.Response.Proto.ConfigIos.AdPlaceFieldAccessorTable; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          /// <summary>
          /// Numbered from 1; a place number read from the wire with no member here leaves hasPlace
          /// false and is kept as an unknown field.
          /// </summary>
          public enum Place {
            VPN_ON = 1,
            VPN_OFF = 2,
            VL_BANNER = 3,
          }
        }
        
        /// <summary>
        /// Field 1, the only field IsInitialized checks.
        /// </summary>
        public const int PlaceFieldNumber = 1;
        private bool hasPlace;
        private global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place place_;
        public bool HasPlace {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasPlace; }
        }
        public global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place Place {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return place_; }
        }
        
        /// <summary>
        /// Field 2, unsigned, 0 when unset.
        /// </summary>
        public const int IntervalTimeFieldNumber = 2;
        private bool hasIntervalTime;
        private uint intervalTime_;
        public bool HasIntervalTime {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasIntervalTime; }
        }
        [global::System.CLSCompliant(false)]
        public uint IntervalTime {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return intervalTime_; }
        }
        
        /// <summary>
        /// Field 3, unsigned, 0 when unset.
        /// </summary>
        public const int IntervalCountFieldNumber = 3;
        private bool hasIntervalCount;
        private uint intervalCount_;
        public bool HasIntervalCount {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasIntervalCount; }
        }
        [global::System.CLSCompliant(false)]
        public uint IntervalCount {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return intervalCount_; }
        }
        
        /// <summary>
        /// Field 4, a flag that is false when unset.
        /// </summary>
        public const int PrePopupFieldNumber = 4;
        private bool hasPrePopup;
        private bool prePopup_;
        public bool HasPrePopup {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return hasPrePopup; }
        }
        public bool PrePopup {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get { return prePopup_; }
        }
        
        /// <summary>
        /// Only hasPlace counts: an AdPlace built with SetPlace passes, while one parsed with an
        /// unknown place number, or never given one, fails and makes any ConfigIos holding it fail
        /// too.
        /// </summary>
        public override bool IsInitialized {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get {
            if (!hasPlace) return false;
            return true;
          }
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Fills the size cache before writing, the same step ConfigIos.WriteTo takes.
          int size = SerializedSize;
          // Name indices follow ordinal order: field 1 is at index 2, field 2 at 1, field 3 at 0,
          // field 4 at 3, matching tags 8, 16, 24 and 32.
          string[] field_names = _adPlaceFieldNames;
          if (hasPlace) {
            // The integer value is what goes on the wire; the enum value is passed alongside it.
            output.WriteEnum(1, field_names[2], (int) Place, Place);
          }
          if (hasIntervalTime) {
            output.WriteUInt32(2, field_names[1], IntervalTime);
          }
          if (hasIntervalCount) {
            output.WriteUInt32(3, field_names[0], IntervalCount);
          }
          if (hasPrePopup) {
            output.WriteBool(4, field_names[3], PrePopup);
          }
          UnknownFields.WriteTo(output);
        }
        
        private int memoizedSerializedSize;
        public override int SerializedSize {
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            return CalcSerializedSize();
          }
        }
        /// <summary>
        /// Mirrors WriteTo field by field. Example: Place VL_BANNER (3) and IntervalTime 60 give 2
        /// + 2 = 4 bytes, plus any unknown fields.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int CalcSerializedSize() {
          int size = memoizedSerializedSize;
          if (size != -1) return size;
          
          size = 0;
          if (hasPlace) {
            size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Place);
          }
          if (hasIntervalTime) {
            size += pb::CodedOutputStream.ComputeUInt32Size(2, IntervalTime);
          }
          if (hasIntervalCount) {
            size += pb::CodedOutputStream.ComputeUInt32Size(3, IntervalCount);
          }
          if (hasPrePopup) {
            size += pb::CodedOutputStream.ComputeBoolSize(4, PrePopup);
          }
          size += UnknownFields.SerializedSize;
          memoizedSerializedSize = size;
          return size;
        }
        
        /// <summary>
        /// Same pattern as the outer ParseFrom overloads: fresh Builder, merge, then BuildParsed,
        /// which rejects an AdPlace without Place.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AdPlace ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AdPlace ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AdPlace ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AdPlace ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AdPlace ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AdPlace ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads one length-prefixed AdPlace from the stream and leaves any later bytes for the
        /// next read.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AdPlace ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AdPlace ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AdPlace ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AdPlace ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// AdPlace has no lists to freeze, so this just returns itself; the lack of public setters
        /// is what keeps a built instance from changing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private AdPlace MakeReadOnly() {
          return this;
        }
        
        /// <summary>
        /// Starts a builder on the shared default AdPlace.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder shares this instance and copies it only on its first write.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Builder ToBuilder() { return CreateBuilder(this); }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Builder CreateBuilderForType() { return new Builder(); }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Builder CreateBuilder(AdPlace prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Copy-on-write builder for AdPlace: result is shared with another owner while
        /// resultIsReadOnly is true, and every write goes through PrepareBuilder first.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilder<AdPlace, Builder> {
          /// <summary>
          /// True while result is the default instance, a prototype, or a message already handed
          /// out by BuildPartial; false only while result is this builder's private copy.
          /// </summary>
          private bool resultIsReadOnly;
          private AdPlace result;
          
          protected override Builder ThisBuilder {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this; }
          }
          
          /// <summary>
          /// Points at the shared default instance without allocating a message.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder() {
            global::RuntimeSupport.ModuleInitializer.Initialize();
            result = global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Shares the given message; it is copied only if this builder is changed, so cloneFrom
          /// itself never changes.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          internal Builder(AdPlace cloneFrom) {
            global::RuntimeSupport.ModuleInitializer.Initialize();
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// On the first write, replaces result with a fresh AdPlace and merges the shared
          /// original into it. The flag is cleared before MergeFrom because MergeFrom calls
          /// PrepareBuilder again, which would otherwise copy once more. Example: ToBuilder on a
          /// message with IntervalTime 5, then SetPrePopup(true), gives a new instance holding both
          /// values while the original keeps only IntervalTime.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          private AdPlace PrepareBuilder() {
            if (resultIsReadOnly) {
              AdPlace original = result;
              result = new AdPlace();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          /// <summary>
          /// Reads result without copying, so asking does not allocate.
          /// </summary>
          public override bool IsInitialized {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Goes through PrepareBuilder, so base-class code that reaches the message through this
          /// property gets the writable copy, never a shared instance.
          /// </summary>
          protected override AdPlace MessageBeingBuilt {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Drops back to the shared default without copying anything; messages already built from
          /// this builder keep their values.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder Clear() {
            result = global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// While result is shared, the clone can share it too; once this builder holds a private
          /// copy, the clone gets its own copy through MergeFrom so later writes to either builder
          /// stay apart.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override pbd::MessageDescriptor DescriptorForType {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Descriptor; }
          }
          
          public override global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace DefaultInstanceForType {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.DefaultInstance; }
          }
          
          /// <summary>
          /// Does not check IsInitialized. It marks result shared again and returns it, so the next
          /// setter copies first and the returned message stays unchanged; calling it again without
          /// writes returns the same instance.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override AdPlace BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Takes the typed path for AdPlace values; any other message type goes to the base
          /// class's descriptor-based merge.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder MergeFrom(pb::IMessage other) {
            if (other is AdPlace) {
              return MergeFrom((AdPlace) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields set in other, with other's value winning, and appends its
          /// unknown fields. Example: this has IntervalCount 3 and PrePopup true, other has only
          /// IntervalCount 7, giving IntervalCount 7 with PrePopup still true.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder MergeFrom(AdPlace other) {
            // The default instance has nothing set, so merging it would change nothing; the
            // reference check skips even the copy PrepareBuilder would make.
            if (other == global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasPlace) {
              Place = other.Place;
            }
            if (other.HasIntervalTime) {
              IntervalTime = other.IntervalTime;
            }
            if (other.HasIntervalCount) {
              IntervalCount = other.IntervalCount;
            }
            if (other.HasPrePopup) {
              PrePopup = other.PrePopup;
            }
            this.MergeUnknownFields(other.UnknownFields);
            return this;
          }
          
          /// <summary>
          /// Merges with an empty extension registry.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until the input reports its end, writing straight into result's fields; a
          /// field that occurs again overwrites the earlier value.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            // Created only when the first unknown field appears, seeded with the unknown fields
            // already held, so fully known input allocates nothing here.
            pb::UnknownFieldSet.Builder unknownFields = null;
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag with a name means the input identifies fields by name; the name is
              // looked up in the sorted names array and replaced by its tag, or stored as unknown
              // when absent.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_adPlaceFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _adPlaceFieldTags[field_ordinal];
                else {
                  if (unknownFields == null) {
                    unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                  }
                  ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A zero tag with no name cannot name any field, so the input is rejected.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag means this message was read as a group inside an enclosing
                  // message; parsing stops here and hands control back after saving any unknown
                  // fields.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    if (unknownFields != null) {
                      this.UnknownFields = unknownFields.Build();
                    }
                    return this;
                  }
                  // Any other tag belongs to a field this type does not define; it is stored so
                  // WriteTo can emit it again.
                  if (unknownFields == null) {
                    unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                  }
                  ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
                  break;
                }
                // Tag 8 is field 1 with varint wire type (1 << 3 | 0). ReadEnum returns true only
                // for a number that is a Place member; otherwise hasPlace stays false and the raw
                // number is kept as an unknown varint under field 1.
                case 8: {
                  object unknown;
                  if(input.ReadEnum(ref result.place_, out unknown)) {
                    result.hasPlace = true;
                  } else if(unknown is int) {
                    if (unknownFields == null) {
                      unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                    }
                    unknownFields.MergeVarintField(1, (ulong)(int)unknown);
                  }
                  break;
                }
                // Tag 16 is field 2 as a varint; the has-flag takes ReadUInt32's return value.
                case 16: {
                  result.hasIntervalTime = input.ReadUInt32(ref result.intervalTime_);
                  break;
                }
                // Tag 24 is field 3 as a varint.
                case 24: {
                  result.hasIntervalCount = input.ReadUInt32(ref result.intervalCount_);
                  break;
                }
                // Tag 32 is field 4 as a varint bool.
                case 32: {
                  result.hasPrePopup = input.ReadBool(ref result.prePopup_);
                  break;
                }
              }
            }
            
            // Reached when the input ends without an end-group tag; the gathered unknown fields
            // are saved before returning.
            if (unknownFields != null) {
              this.UnknownFields = unknownFields.Build();
            }
            return this;
          }
          
          
          /// <summary>
          /// Builder getters read result directly and never trigger a copy.
          /// </summary>
          public bool HasPlace {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return result.hasPlace; }
          }
          public global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place Place {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return result.Place; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetPlace(value); }
          }
          /// <summary>
          /// Copies on first write, then sets the has-flag and the value together so WriteTo emits
          /// the field.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder SetPlace(global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place value) {
            PrepareBuilder();
            result.hasPlace = true;
            result.place_ = value;
            return this;
          }
          /// <summary>
          /// Restores the VPN_ON default and clears the has-flag, which also makes IsInitialized
          /// false again.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder ClearPlace() {
            PrepareBuilder();
            result.hasPlace = false;
            result.place_ = global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place.VPN_ON;
            return this;
          }
          
          public bool HasIntervalTime {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return result.hasIntervalTime; }
          }
          [global::System.CLSCompliant(false)]
          public uint IntervalTime {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return result.IntervalTime; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetIntervalTime(value); }
          }
          /// <summary>
          /// Any uint is accepted; 0 is stored with the has-flag set, so it is still written,
          /// unlike after ClearIntervalTime.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          [global::System.CLSCompliant(false)]
          public Builder SetIntervalTime(uint value) {
            PrepareBuilder();
            result.hasIntervalTime = true;
            result.intervalTime_ = value;
            return this;
          }
          /// <summary>
          /// Back to 0 with the has-flag cleared, so WriteTo leaves the field out.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder ClearIntervalTime() {
            PrepareBuilder();
            result.hasIntervalTime = false;
            result.intervalTime_ = 0;
            return this;
          }
          
          public bool HasIntervalCount {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return result.hasIntervalCount; }
          }
          [global::System.CLSCompliant(false)]
          public uint IntervalCount {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return result.IntervalCount; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetIntervalCount(value); }
          }
          /// <summary>
          /// Sets field 3 with its has-flag, so even 0 is written.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          [global::System.CLSCompliant(false)]
          public Builder SetIntervalCount(uint value) {
            PrepareBuilder();
            result.hasIntervalCount = true;
            result.intervalCount_ = value;
            return this;
          }
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder ClearIntervalCount() {
            PrepareBuilder();
            result.hasIntervalCount = false;
            result.intervalCount_ = 0;
            return this;
          }
          
          public bool HasPrePopup {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return result.hasPrePopup; }
          }
          public bool PrePopup {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return result.PrePopup; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetPrePopup(value); }
          }
          /// <summary>
          /// Sets field 4 with its has-flag, so even false is written.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder SetPrePopup(bool value) {
            PrepareBuilder();
            result.hasPrePopup = true;
            result.prePopup_ = value;
            return this;
          }
          /// <summary>
          /// Back to false with the has-flag cleared.
          /// </summary>
          [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public Builder ClearPrePopup() {
            PrepareBuilder();
            result.hasPrePopup = false;
            result.prePopup_ = false;
            return this;
          }
        }
        /// <summary>
        /// Runs once before first use: builds and freezes the default instance, fills the name and
        /// tag tables, and touches the descriptor holder.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AdPlace() {
          global::RuntimeSupport.ModuleInitializer.Initialize();
          defaultInstance = new AdPlace().MakeReadOnly();
          // Names come from the string table; their order must stay ordinal for the binary search
          // in MergeFrom.
          _adPlaceFieldNames = new string[] { global::StringSupport.StringTable.Get(39026), global::StringSupport.StringTable.Get(39058), global::StringSupport.StringTable.Get(39088), global::StringSupport.StringTable.Get(39102) };
          // Tag at each index matches the name at that index: 24 is field 3, 16 field 2, 8 field
          // 1, 32 field 4, all with varint wire type.
          _adPlaceFieldTags = new uint[] { 24, 16, 8, 32 };
          // The comparison result is discarded; reading Proto.ConfigIos.Descriptor runs that
          // holder class's static initialization before this message is used.
          object.ReferenceEquals(global::Foundation.UnifiedApi.Response.Proto.ConfigIos.Descriptor, null);
        }
      }
      
    }
    
    /// <summary>
    /// Copy-on-write builder for ConfigIos, working like AdPlace.Builder but also appending into
    /// the two lists of its private copy.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilder<ConfigIos, Builder> {
      /// <summary>
      /// True while result is shared with the default instance, a prototype or an already built
      /// message; a write must then copy first.
      /// </summary>
      private bool resultIsReadOnly;
      private ConfigIos result;
      
      protected override Builder ThisBuilder {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return this; }
      }
      
      /// <summary>
      /// Points at the shared default without allocating.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder() {
        global::RuntimeSupport.ModuleInitializer.Initialize();
        result = global::Foundation.UnifiedApi.Response.ConfigIos.DefaultInstance;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Shares cloneFrom until the first write, so the prototype never changes.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal Builder(ConfigIos cloneFrom) {
        global::RuntimeSupport.ModuleInitializer.Initialize();
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// On first write, replaces result with a fresh ConfigIos and merges the original into it,
      /// which appends the original's list entries into the fresh, unfrozen lists. The flag is
      /// cleared before MergeFrom because MergeFrom calls PrepareBuilder itself.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private ConfigIos PrepareBuilder() {
        if (resultIsReadOnly) {
          ConfigIos original = result;
          result = new ConfigIos();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Through PrepareBuilder, so base-class code always receives the writable copy.
      /// </summary>
      protected override ConfigIos MessageBeingBuilt {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Returns to the shared default; earlier built messages keep their lists and values.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public override Builder Clear() {
        result = global::Foundation.UnifiedApi.Response.ConfigIos.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// Shares result while it is frozen; otherwise copies it so the two builders never write into
      /// the same lists.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override pbd::MessageDescriptor DescriptorForType {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return global::Foundation.UnifiedApi.Response.ConfigIos.Descriptor; }
      }
      
      public override global::Foundation.UnifiedApi.Response.ConfigIos DefaultInstanceForType {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return global::Foundation.UnifiedApi.Response.ConfigIos.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes the lists and marks result shared, so the next write copies again and the returned
      /// message stays unchanged; IsInitialized is not checked here.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public override ConfigIos BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Typed path for ConfigIos; other message types go to the base descriptor-based merge.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public override Builder MergeFrom(pb::IMessage other) {
        if (other is ConfigIos) {
          return MergeFrom((ConfigIos) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Scalars are copied only when set in other, with other's value winning; lists are appended,
      /// keeping duplicates. Example: this has vendors [ADMOB] and other has [FB, ADMOB], giving
      /// [ADMOB, FB, ADMOB].
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public override Builder MergeFrom(ConfigIos other) {
        if (other == global::Foundation.UnifiedApi.Response.ConfigIos.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasMixpanelEnabled) {
          MixpanelEnabled = other.MixpanelEnabled;
        }
        if (other.HasConnectionDiagnostics) {
          ConnectionDiagnostics = other.ConnectionDiagnostics;
        }
        if (other.AdVendors_.Count != 0) {
          // Appends other's whole list in order; other's own list is only read.
          result.AdVendors_.Add(other.AdVendors_);
        }
        if (other.AdPlaces_.Count != 0) {
          result.AdPlaces_.Add(other.AdPlaces_);
        }
        if (other.HasAdTimeout) {
          AdTimeout = other.AdTimeout;
        }
        if (other.HasAdAccountFlags) {
          AdAccountFlags = other.AdAccountFlags;
        }
        if (other.HasAdShowAfterRating) {
          AdShowAfterRating = other.AdShowAfterRating;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }
      
      /// <summary>
      /// Merges with an empty extension registry.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the input ends, writing into result's fields; repeated fields grow with
      /// each occurrence and scalars take the last value read.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name is resolved through the sorted names array; a name not found is
          // kept as an unknown field and the loop moves on.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configIosFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configIosFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // A zero tag without a name cannot be mapped, so the input is rejected.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // End-group tag: stop here, save unknown fields and return to the enclosing parser.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              // Tags this type does not define are kept as unknown fields for WriteTo.
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            // Tag 8, field 1 as a varint bool; the has-flag takes ReadBool's return value.
            case 8: {
              result.hasMixpanelEnabled = input.ReadBool(ref result.mixpanelEnabled_);
              break;
            }
            // Tag 16, field 2 as a varint bool.
            case 16: {
              result.hasConnectionDiagnostics = input.ReadBool(ref result.connectionDiagnostics_);
              break;
            }
            // Field 3 arrives either as tag 24, one varint value (wire type 0), or as tag 26, a
            // length-delimited packed run (wire type 2); ReadEnumArray reads both into the list
            // and returns the numbers with no AdVendor member.
            case 24:
            case 26: {
              scg::ICollection<object> unknown;
              input.ReadEnumArray(tag, field_name, result.AdVendors_, out unknown);
              if (unknown != null) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                // Each unmatched number is kept as an unknown varint under field 3; values that
                // are not int are skipped.
                foreach (object rawValue in unknown) {
                  if (rawValue is int)
                    unknownFields.MergeVarintField(3, (ulong)(int)rawValue);
                }
              }
              break;
            }
            case 34: {
              // Tag 34, field 4 length-delimited: each element is parsed using
              // AdPlace.DefaultInstance as the prototype and appended to the list.
              input.ReadMessageArray(tag, field_name, result.AdPlaces_, global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.DefaultInstance, extensionRegistry);
              break;
            }
            // Tag 40, field 5 as a varint.
            case 40: {
              result.hasAdTimeout = input.ReadUInt32(ref result.adTimeout_);
              break;
            }
            // Tag 48, field 6 as a varint.
            case 48: {
              result.hasAdAccountFlags = input.ReadUInt32(ref result.adAccountFlags_);
              break;
            }
            // Tag 56, field 7 as a varint bool.
            case 56: {
              result.hasAdShowAfterRating = input.ReadBool(ref result.adShowAfterRating_);
              break;
            }
          }
        }
        
        // Reached at end of input; unknown fields gathered along the way replace the builder's
        // set.
        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }
      
      
      /// <summary>
      /// Reads result directly without copying.
      /// </summary>
      public bool HasMixpanelEnabled {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.hasMixpanelEnabled; }
      }
      public bool MixpanelEnabled {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.MixpanelEnabled; }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set { SetMixpanelEnabled(value); }
      }
      /// <summary>
      /// Copies on first write, then sets the has-flag and value, so even the default true is
      /// written.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder SetMixpanelEnabled(bool value) {
        PrepareBuilder();
        result.hasMixpanelEnabled = true;
        result.mixpanelEnabled_ = value;
        return this;
      }
      /// <summary>
      /// Restores the constructor default true and clears the has-flag, so WriteTo leaves field 1
      /// out.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder ClearMixpanelEnabled() {
        PrepareBuilder();
        result.hasMixpanelEnabled = false;
        result.mixpanelEnabled_ = true;
        return this;
      }
      
      public bool HasConnectionDiagnostics {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.hasConnectionDiagnostics; }
      }
      public bool ConnectionDiagnostics {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.ConnectionDiagnostics; }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set { SetConnectionDiagnostics(value); }
      }
      /// <summary>
      /// Sets field 2 with its has-flag after copying on first write.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder SetConnectionDiagnostics(bool value) {
        PrepareBuilder();
        result.hasConnectionDiagnostics = true;
        result.connectionDiagnostics_ = value;
        return this;
      }
      /// <summary>
      /// Back to the default true with the has-flag cleared.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder ClearConnectionDiagnostics() {
        PrepareBuilder();
        result.hasConnectionDiagnostics = false;
        result.connectionDiagnostics_ = true;
        return this;
      }
      
      /// <summary>
      /// Returns the live list of the private copy, so Add, Remove or indexing through it changes
      /// the message being built directly.
      /// </summary>
      public pbc::IPopsicleList<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdVendor> AdVendorsList {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return PrepareBuilder().AdVendors_; }
      }
      /// <summary>
      /// Counts without triggering a copy.
      /// </summary>
      public int AdVendorsCount {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.AdVendorsCount; }
      }
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdVendor GetAdVendors(int index) {
        return result.GetAdVendors(index);
      }
      /// <summary>
      /// The index must already exist; the list indexer throws otherwise.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder SetAdVendors(int index, global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdVendor value) {
        PrepareBuilder();
        result.AdVendors_[index] = value;
        return this;
      }
      /// <summary>
      /// Enum values are not null-checked; any AdVendor value, even one outside the declared
      /// members, is appended.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder AddAdVendors(global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdVendor value) {
        PrepareBuilder();
        result.AdVendors_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends every value in order; earlier entries stay.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder AddRangeAdVendors(scg::IEnumerable<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdVendor> values) {
        PrepareBuilder();
        result.AdVendors_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the private copy's list; the shared original's list is left as it was.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder ClearAdVendors() {
        PrepareBuilder();
        result.AdVendors_.Clear();
        return this;
      }
      
      /// <summary>
      /// Live list of the private copy, like AdVendorsList; edits through it go straight into the
      /// message being built.
      /// </summary>
      public pbc::IPopsicleList<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace> AdPlacesList {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return PrepareBuilder().AdPlaces_; }
      }
      /// <summary>
      /// Counts without triggering a copy.
      /// </summary>
      public int AdPlacesCount {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.AdPlacesCount; }
      }
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace GetAdPlaces(int index) {
        return result.GetAdPlaces(index);
      }
      /// <summary>
      /// Null is rejected before PrepareBuilder runs, so a failed call leaves the builder as it
      /// was; the argument name passed with the check comes from the string table.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder SetAdPlaces(int index, global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace value) {
        pb::ThrowHelper.ThrowIfNull(value, global::StringSupport.StringTable.Get(35972));
        PrepareBuilder();
        result.AdPlaces_[index] = value;
        return this;
      }
      /// <summary>
      /// Build runs now, so later changes to builderForValue do not reach the stored element.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder SetAdPlaces(int index, global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, global::StringSupport.StringTable.Get(35986));
        PrepareBuilder();
        result.AdPlaces_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Null check first, then copy on first write and append.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder AddAdPlaces(global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace value) {
        pb::ThrowHelper.ThrowIfNull(value, global::StringSupport.StringTable.Get(35972));
        PrepareBuilder();
        result.AdPlaces_.Add(value);
        return this;
      }
      /// <summary>
      /// Builds the element at once and appends it; the given builder can then be reused without
      /// affecting this list.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder AddAdPlaces(global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, global::StringSupport.StringTable.Get(35986));
        PrepareBuilder();
        result.AdPlaces_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends the sequence in order to the private copy's list.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder AddRangeAdPlaces(scg::IEnumerable<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace> values) {
        PrepareBuilder();
        result.AdPlaces_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties field 4 in the private copy only.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder ClearAdPlaces() {
        PrepareBuilder();
        result.AdPlaces_.Clear();
        return this;
      }
      
      public bool HasAdTimeout {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.hasAdTimeout; }
      }
      [global::System.CLSCompliant(false)]
      public uint AdTimeout {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.AdTimeout; }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set { SetAdTimeout(value); }
      }
      /// <summary>
      /// Sets field 5 with its has-flag, so even 10 is then written.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      [global::System.CLSCompliant(false)]
      public Builder SetAdTimeout(uint value) {
        PrepareBuilder();
        result.hasAdTimeout = true;
        result.adTimeout_ = value;
        return this;
      }
      /// <summary>
      /// Restores the default 10 from the constructor and clears the has-flag.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder ClearAdTimeout() {
        PrepareBuilder();
        result.hasAdTimeout = false;
        result.adTimeout_ = 10;
        return this;
      }
      
      public bool HasAdAccountFlags {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.hasAdAccountFlags; }
      }
      [global::System.CLSCompliant(false)]
      public uint AdAccountFlags {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.AdAccountFlags; }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set { SetAdAccountFlags(value); }
      }
      /// <summary>
      /// Sets field 6 with its has-flag after copying on first write.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      [global::System.CLSCompliant(false)]
      public Builder SetAdAccountFlags(uint value) {
        PrepareBuilder();
        result.hasAdAccountFlags = true;
        result.adAccountFlags_ = value;
        return this;
      }
      /// <summary>
      /// Restores the default 10 and clears the has-flag.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder ClearAdAccountFlags() {
        PrepareBuilder();
        result.hasAdAccountFlags = false;
        result.adAccountFlags_ = 10;
        return this;
      }
      
      public bool HasAdShowAfterRating {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.hasAdShowAfterRating; }
      }
      public bool AdShowAfterRating {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return result.AdShowAfterRating; }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set { SetAdShowAfterRating(value); }
      }
      /// <summary>
      /// Sets field 7 with its has-flag, so even true is written.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder SetAdShowAfterRating(bool value) {
        PrepareBuilder();
        result.hasAdShowAfterRating = true;
        result.adShowAfterRating_ = value;
        return this;
      }
      /// <summary>
      /// Restores the default true and clears the has-flag.
      /// </summary>
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Builder ClearAdShowAfterRating() {
        PrepareBuilder();
        result.hasAdShowAfterRating = false;
        result.adShowAfterRating_ = true;
        return this;
      }
    }
    /// <summary>
    /// Runs once before first use: freezes the default instance, fills the parallel name and tag
    /// tables, and touches the descriptor holder.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ConfigIos() {
      global::RuntimeSupport.ModuleInitializer.Initialize();
      defaultInstance = new ConfigIos().MakeReadOnly();
      // Names come from the string table and must stay in ordinal order for the binary search in
      // MergeFrom.
      _configIosFieldNames = new string[] { global::StringSupport.StringTable.Get(656), global::StringSupport.StringTable.Get(692), global::StringSupport.StringTable.Get(714), global::StringSupport.StringTable.Get(758), global::StringSupport.StringTable.Get(782), global::StringSupport.StringTable.Get(806), global::StringSupport.StringTable.Get(854) };
      // Tag at each index matches the name at that index: 48 is field 6, 34 field 4, 56 field 7,
      // 40 field 5, 24 field 3, 16 field 2, 8 field 1. A name for field 3 maps to 24, which
      // MergeFrom handles in the same case as the packed tag 26.
      _configIosFieldTags = new uint[] { 48, 34, 56, 40, 24, 16, 8 };
      // The comparison result is discarded; reading Proto.ConfigIos.Descriptor makes that holder
      // class run its static initialization first.
      object.ReferenceEquals(global::Foundation.UnifiedApi.Response.Proto.ConfigIos.Descriptor, null);
    }
  }
  
  #endregion
  
}
