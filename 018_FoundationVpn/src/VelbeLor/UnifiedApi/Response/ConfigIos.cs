/*
 * Reads and writes a protocol-buffer configuration response and its nested ad-placement entries,
 * each as an immutable message class paired with a mutable Builder. Parsing always goes through a
 * Builder: ParseFrom creates one, MergeFrom walks the input tags into the builder's private copy
 * of the message, and BuildParsed seals that copy and returns it. A Builder shares the default or
 * finished instance until its first change and then copies it, so a message that has been handed
 * out is not altered afterwards. Serialization writes each present field in field-number order,
 * then any preserved unknown fields, and relies on a byte size that is computed once and cached.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  #region Messages
  /// <summary>
  /// Immutable message with two boolean switches, a repeated vendor enum list, a repeated AdPlace
  /// list and three further ad settings. When a Has flag is false, the scalar getter returns the
  /// field's declared default: true, true, 10, 10 and true.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class ConfigIos : pb::GeneratedMessage<ConfigIos, ConfigIos.Builder> {
    private ConfigIos() { }
    /// <summary>
    /// Shared empty instance that every new Builder starts from. MakeReadOnly freezes its two lists
    /// so no caller can add elements to it.
    /// </summary>
    private static readonly ConfigIos defaultInstance = new ConfigIos().MakeReadOnly();
    public static ConfigIos DefaultInstance {
      get { return defaultInstance; }
    }

    /// <summary>
    /// Lets base-class code get the shared default from any instance without knowing the concrete
    /// type.
    /// </summary>
    public override ConfigIos DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    /// <summary>
    /// Returns this typed as ConfigIos so base-class methods can hand back the concrete message.
    /// </summary>
    protected override ConfigIos ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// Schema used for reflection, held by a separate descriptor holder class; the static
    /// constructor below touches that holder first.
    /// </summary>
    public static pbd::MessageDescriptor Descriptor {
      get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ConfigIos.internal__static_proto_api_response_ConfigIos__Descriptor; }
    }

    /// <summary>
    /// Maps field descriptors to these properties for the reflection-based parts of the base class.
    /// </summary>
    protected override pb::FieldAccess.FieldAccessorTable<ConfigIos, ConfigIos.Builder> InternalFieldAccessors {
      get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ConfigIos.internal__static_proto_api_response_ConfigIos__FieldAccessorTable; }
    }

    #region Nested types
    /// <summary>
    /// Static container for the nested enum and message; it holds no state.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Numbering starts at 1, so the enum's default value 0 matches no member. Wire values that
      /// are not members are kept as unknown field 3 rather than added to the list.
      /// </summary>
      public enum AdVendor {
        ADMOB = 1,
        FB = 2,
        ADCOLONY = 3,
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class AdPlace : pb::GeneratedMessage<AdPlace, AdPlace.Builder> {
        private AdPlace() { }
        /// <summary>
        /// Shared empty instance; it has only scalar fields, so there is nothing to freeze.
        /// </summary>
        private static readonly AdPlace defaultInstance = new AdPlace().MakeReadOnly();
        public static AdPlace DefaultInstance {
            get { return defaultInstance; }
        }
        
        public override AdPlace DefaultInstanceForType {
            get { return DefaultInstance; }
        }
        
        protected override AdPlace ThisMessage {
            get { return this; }
        }
        
        public static pbd::MessageDescriptor Descriptor {
          get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ConfigIos.internal__static_proto_api_response_ConfigIos_AdPlace__Descriptor; }
        }
        
        protected override pb::FieldAccess.FieldAccessorTable<AdPlace, AdPlace.Builder> InternalFieldAccessors {
          get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ConfigIos.internal__static_proto_api_response_ConfigIos_AdPlace__FieldAccessorTable; }
        }
        
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          /// <summary>
          /// A wire value other than 1, 2 or 3 is never stored in Place; the parser keeps it as
          /// unknown varint field 1 instead.
          /// </summary>
          public enum Place {
            VPN_ON = 1,
            VPN_OFF = 2,
            VL_BANNER = 3,
          }
          
        }
        #endregion
        
        /// <summary>
        /// Field number 1 with wire type 0 (varint) gives the tag 1 &lt;&lt; 3 = 8, which is the
        /// case MergeFrom switches on.
        /// </summary>
        public const int PlaceFieldNumber = 1;
        /// <summary>
        /// The presence flag is kept apart from the value, so an explicitly written VPN_ON can be
        /// told apart from an unset field that merely reads VPN_ON as its default.
        /// </summary>
        private bool hasPlace;
        private global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place place_ = global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place.VPN_ON;
        public bool HasPlace {
          get { return hasPlace; }
        }
        public global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place Place {
          get { return place_; }
        }
        
        /// <summary>
        /// Field 2, varint, tag 16; reads 0 when not set.
        /// </summary>
        public const int IntervalTimeFieldNumber = 2;
        private bool hasIntervalTime;
        private uint intervalTime_;
        public bool HasIntervalTime {
          get { return hasIntervalTime; }
        }
        [global::System.CLSCompliant(false)]
        public uint IntervalTime {
          get { return intervalTime_; }
        }
        
        /// <summary>
        /// Field 3, varint, tag 24; reads 0 when not set.
        /// </summary>
        public const int IntervalCountFieldNumber = 3;
        private bool hasIntervalCount;
        private uint intervalCount_;
        public bool HasIntervalCount {
          get { return hasIntervalCount; }
        }
        [global::System.CLSCompliant(false)]
        public uint IntervalCount {
          get { return intervalCount_; }
        }
        
        /// <summary>
        /// Field 4, tag 32; a bool takes one payload byte.
        /// </summary>
        public const int PrePopupFieldNumber = 4;
        private bool hasPrePopup;
        private bool prePopup_;
        public bool HasPrePopup {
          get { return hasPrePopup; }
        }
        public bool PrePopup {
          get { return prePopup_; }
        }
        
        /// <summary>
        /// Only place is required; the two intervals and the pre-popup flag may be absent.
        /// </summary>
        public override bool IsInitialized {
          get {
            if (!hasPlace) return false;
            return true;
          }
        }
        
        /// <summary>
        /// Reading SerializedSize first computes and caches the size before any bytes are written.
        /// field_names is indexed by the sorted name table, not by field number: place is index 2,
        /// interval_time 1, interval_count 0 and pre_popup 3.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _adPlaceFieldNames;
          if (hasPlace) {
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
        
        /// <summary>
        /// A value of -1 means not yet computed. Once set, the size is reused on every later call.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Returns the cached byte count when it is known, otherwise computes and caches it.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            return CalcSerializedSize();
          }
        }
        
        /// <summary>
        /// Adds tag plus payload for each present field. Example: place VPN_OFF (2) is 1 tag byte
        /// plus 1 varint byte, so 2. interval_time 300 is 1 plus 2, because 300 needs two 7-bit
        /// groups. The total is 5 plus any unknown fields.
        /// </summary>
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
        /// Every ParseFrom and ParseDelimitedFrom overload starts a fresh Builder, merges the input
        /// into it and finishes with BuildParsed. The delimited forms first read a length prefix,
        /// so several messages can share one stream.
        /// </summary>
        public static AdPlace ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static AdPlace ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static AdPlace ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static AdPlace ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static AdPlace ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static AdPlace ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static AdPlace ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static AdPlace ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static AdPlace ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static AdPlace ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Nothing needs freezing because all fields are scalars; returns the same instance.
        /// </summary>
        private AdPlace MakeReadOnly() {
          return this;
        }
        
        /// <summary>
        /// A fresh builder that shares the default instance until its first change.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new Builder shares this instance and copies it only on its first change.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(AdPlace prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Touches the file-level descriptor so that its static initializer runs before this type
        /// is used; the comparison result is discarded.
        /// </summary>
        static AdPlace() {
          object.ReferenceEquals(global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ConfigIos.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilder<AdPlace, Builder> {
          /// <summary>
          /// True while result may be shared with other holders and therefore must be copied before
          /// any write.
          /// </summary>
          private bool resultIsReadOnly;
          private AdPlace result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Starts by sharing the default instance; nothing is allocated until a setter or merge
          /// needs a copy.
          /// </summary>
          public Builder() {
            result = AdPlace.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Shares the given message, which is copied only when a change is made.
          /// </summary>
          internal Builder(AdPlace cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step called by every mutator. The flag is cleared before MergeFrom
          /// because MergeFrom itself calls PrepareBuilder; with the flag still set, it would
          /// recurse without end. When the original is the default instance, MergeFrom returns at
          /// once and the new message keeps its field initializers.
          /// </summary>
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
          /// Delegates to the message being built, so it is false until place is set.
          /// </summary>
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Returns the private copy, creating it if needed, so base-class code that writes
          /// through it never touches a shared instance.
          /// </summary>
          protected override AdPlace MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Drops the current copy and goes back to sharing the default instance instead of
          /// resetting fields one by one.
          /// </summary>
          public override Builder Clear() {
            result = AdPlace.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A shared result can simply be shared again. A private one is copied by merging, so the
          /// two builders never write to the same message.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override pbd::MessageDescriptor DescriptorForType {
            get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Descriptor; }
          }
          
          public override AdPlace DefaultInstanceForType {
            get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.DefaultInstance; }
          }
          
          /// <summary>
          /// Does not check IsInitialized. Setting the flag hands the current copy out as finished;
          /// any later change on this builder makes a fresh copy first, so the returned message
          /// keeps its values.
          /// </summary>
          public override AdPlace BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Messages of any other type are handed to the base class's generic merge.
          /// </summary>
          public override Builder MergeFrom(pb::IMessage other) {
            if (other is AdPlace) {
              return MergeFrom((AdPlace) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields present in other, so fields set here but absent there survive;
          /// unknown fields are merged as well. Merging the default instance changes nothing and
          /// skips the copy.
          /// </summary>
          public override Builder MergeFrom(AdPlace other) {
            if (other == global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.DefaultInstance) return this;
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
          /// Parses with an empty extension registry.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until the input ends or an end-group tag appears. A zero tag that carries a
          /// name comes from input that names fields instead of numbering them. The name is looked
          /// up in the sorted name table and replaced by its wire tag, and unmatched names go to
          /// unknown fields. A zero tag without a name is rejected as invalid.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            pb::UnknownFieldSet.Builder unknownFields = null;
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                // The ordinal comparer matches the sort order of the name table; a negative result
                // means no known field has that name.
                int field_ordinal = global::System.Array.BinarySearch(_adPlaceFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _adPlaceFieldTags[field_ordinal];
                else {
                  // The unknown-field builder is created lazily from the existing set, so unknown
                  // data gathered earlier is kept.
                  if (unknownFields == null) {
                    unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                  }
                  ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // Stops at an end-group tag so that a message embedded as a group returns
                  // control to its outer parser; any unknown fields read so far are stored first.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    if (unknownFields != null) {
                      this.UnknownFields = unknownFields.Build();
                    }
                    return this;
                  }
                  // Any other tag is an unknown field; it is read and kept rather than dropped, so
                  // the data survives a round trip.
                  if (unknownFields == null) {
                    unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                  }
                  ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
                  break;
                }
                // ReadEnum sets place_ only for a defined Place value. Example: a wire value of 7
                // leaves Place and hasPlace as they were and is saved as unknown varint field 1,
                // so it is written back out on serialization.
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
                // ReadUInt32 reports whether a value was read, and that result becomes the Has
                // flag.
                case 16: {
                  result.hasIntervalTime = input.ReadUInt32(ref result.intervalTime_);
                  break;
                }
                // Field 3, tag 24, handled the same way as field 2.
                case 24: {
                  result.hasIntervalCount = input.ReadUInt32(ref result.intervalCount_);
                  break;
                }
                // Field 4, tag 32; ReadBool fills prePopup_ and reports whether a value was read.
                case 32: {
                  result.hasPrePopup = input.ReadBool(ref result.prePopup_);
                  break;
                }
              }
            }
            
            // Reached when the input runs out; stores the collected unknown fields only if any
            // were seen.
            if (unknownFields != null) {
              this.UnknownFields = unknownFields.Build();
            }
            return this;
          }
          
          
          #region Properties
          /// <summary>
          /// Getters read result without calling PrepareBuilder, so reading never forces a copy.
          /// </summary>
          public bool HasPlace {
            get { return result.hasPlace; }
          }
          public global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place Place {
            get { return result.Place; }
            set { SetPlace(value); }
          }
          /// <summary>
          /// Copies first if the result is shared, then sets the flag and the value together;
          /// returns the builder for chaining.
          /// </summary>
          public Builder SetPlace(global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place value) {
            PrepareBuilder();
            result.hasPlace = true;
            result.place_ = value;
            return this;
          }
          /// <summary>
          /// Resets to VPN_ON, the field's declared default, with the flag off, matching a fresh
          /// instance.
          /// </summary>
          public Builder ClearPlace() {
            PrepareBuilder();
            result.hasPlace = false;
            result.place_ = global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Types.Place.VPN_ON;
            return this;
          }
          
          /// <summary>
          /// Reads the presence flag straight from the current result.
          /// </summary>
          public bool HasIntervalTime {
            get { return result.hasIntervalTime; }
          }
          [global::System.CLSCompliant(false)]
          public uint IntervalTime {
            get { return result.IntervalTime; }
            set { SetIntervalTime(value); }
          }
          /// <summary>
          /// Marked CLSCompliant(false) because uint is not part of the common language
          /// specification.
          /// </summary>
          [global::System.CLSCompliant(false)]
          public Builder SetIntervalTime(uint value) {
            PrepareBuilder();
            result.hasIntervalTime = true;
            result.intervalTime_ = value;
            return this;
          }
          /// <summary>
          /// Resets to 0, the uint default, with the flag off.
          /// </summary>
          public Builder ClearIntervalTime() {
            PrepareBuilder();
            result.hasIntervalTime = false;
            result.intervalTime_ = 0;
            return this;
          }

          public bool HasIntervalCount {
            get { return result.hasIntervalCount; }
          }
          [global::System.CLSCompliant(false)]
          public uint IntervalCount {
            get { return result.IntervalCount; }
            set { SetIntervalCount(value); }
          }
          [global::System.CLSCompliant(false)]
          public Builder SetIntervalCount(uint value) {
            PrepareBuilder();
            result.hasIntervalCount = true;
            result.intervalCount_ = value;
            return this;
          }
          public Builder ClearIntervalCount() {
            PrepareBuilder();
            result.hasIntervalCount = false;
            result.intervalCount_ = 0;
            return this;
          }

          /// <summary>
          /// Reads the presence flag straight from the current result without copying.
          /// </summary>
          public bool HasPrePopup {
            get { return result.hasPrePopup; }
          }
          public bool PrePopup {
            get { return result.PrePopup; }
            set { SetPrePopup(value); }
          }
          /// <summary>
          /// Records presence even for false, so an explicit false is still written out.
          /// </summary>
          public Builder SetPrePopup(bool value) {
            PrepareBuilder();
            result.hasPrePopup = true;
            result.prePopup_ = value;
            return this;
          }
          /// <summary>
          /// Resets to false with the flag off.
          /// </summary>
          public Builder ClearPrePopup() {
            PrepareBuilder();
            result.hasPrePopup = false;
            result.prePopup_ = false;
            return this;
          }
          #endregion
        }

        /// <summary>
        /// Kept in ordinal sort order because MergeFrom binary-searches it. The tag array below is
        /// parallel, so "interval_count" maps to 24 (field 3 &lt;&lt; 3), and WriteTo picks names
        /// by these same indexes.
        /// </summary>
        static readonly string[] _adPlaceFieldNames = new string[] { "interval_count", "interval_time", "place", "pre_popup" };
        static readonly uint[] _adPlaceFieldTags = new uint[] { 24, 16, 8, 32 };
      }
      
    }
    #endregion
    
    
    /// <summary>
    /// Field 1, bool, tag 8. It reads true when not set, and the Has flag tells an explicit true
    /// apart from that default.
    /// </summary>
    public const int MixpanelEnabledFieldNumber = 1;
    private bool hasMixpanelEnabled;
    private bool mixpanelEnabled_ = true;
    public bool HasMixpanelEnabled {
      get { return hasMixpanelEnabled; }
    }
    public bool MixpanelEnabled {
      get { return mixpanelEnabled_; }
    }
    
    /// <summary>
    /// Field 2, bool, tag 16, also true by default.
    /// </summary>
    public const int ConnectionDiagnosticsFieldNumber = 2;
    private bool hasConnectionDiagnostics;
    private bool connectionDiagnostics_ = true;
    public bool HasConnectionDiagnostics {
      get { return hasConnectionDiagnostics; }
    }
    public bool ConnectionDiagnostics {
      get { return connectionDiagnostics_; }
    }
    
    /// <summary>
    /// Field 3, repeated enum. It is serialized unpacked with one tag 24 per element, but MergeFrom
    /// also accepts the packed form, tag 26 with wire type 2.
    /// </summary>
    public const int AdVendorsFieldNumber = 3;
    private pbc::PopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdVendor> adVendors_ = new pbc::PopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdVendor>();
    /// <summary>
    /// Wrapped read-only so callers cannot change the list through the message.
    /// </summary>
    public scg::IList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdVendor> AdVendorsList {
      get { return pbc::Lists.AsReadOnly(adVendors_); }
    }
    public int AdVendorsCount {
      get { return adVendors_.Count; }
    }
    public global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdVendor GetAdVendors(int index) {
      return adVendors_[index];
    }
    
    public const int AdPlacesFieldNumber = 4;
    private pbc::PopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace> adPlaces_ = new pbc::PopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace>();
    /// <summary>
    /// Returns the list object itself; it is a PopsicleList that MakeReadOnly freezes when the
    /// message is built.
    /// </summary>
    public scg::IList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace> AdPlacesList {
      get { return adPlaces_; }
    }
    public int AdPlacesCount {
      get { return adPlaces_.Count; }
    }
    public global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace GetAdPlaces(int index) {
      return adPlaces_[index];
    }
    
    /// <summary>
    /// Field 5, tag 40; reads 10 when not set.
    /// </summary>
    public const int AdTimeoutFieldNumber = 5;
    private bool hasAdTimeout;
    private uint adTimeout_ = 10;
    public bool HasAdTimeout {
      get { return hasAdTimeout; }
    }
    [global::System.CLSCompliant(false)]
    public uint AdTimeout {
      get { return adTimeout_; }
    }
    
    /// <summary>
    /// Field 6, tag 48; also reads 10 when not set.
    /// </summary>
    public const int AdAccountFlagsFieldNumber = 6;
    private bool hasAdAccountFlags;
    private uint adAccountFlags_ = 10;
    public bool HasAdAccountFlags {
      get { return hasAdAccountFlags; }
    }
    [global::System.CLSCompliant(false)]
    public uint AdAccountFlags {
      get { return adAccountFlags_; }
    }
    
    /// <summary>
    /// Field 7, tag 56; reads true when not set.
    /// </summary>
    public const int AdShowAfterRatingFieldNumber = 7;
    private bool hasAdShowAfterRating;
    private bool adShowAfterRating_ = true;
    public bool HasAdShowAfterRating {
      get { return hasAdShowAfterRating; }
    }
    public bool AdShowAfterRating {
      get { return adShowAfterRating_; }
    }
    
    /// <summary>
    /// True when every AdPlace has place set; an empty list passes.
    /// </summary>
    public override bool IsInitialized {
      get {
        foreach (Types.AdPlace element in AdPlacesList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    /// <summary>
    /// Indexes into the sorted name table, so field 1 uses index 6 and field 6 uses index 0.
    /// Repeated fields are written only when non-empty. Each enum element gets its own tag, and
    /// each AdPlace is written as a length-prefixed submessage.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configIosFieldNames;
      if (hasMixpanelEnabled) {
        output.WriteBool(1, field_names[6], MixpanelEnabled);
      }
      if (hasConnectionDiagnostics) {
        output.WriteBool(2, field_names[5], ConnectionDiagnostics);
      }
      if (adVendors_.Count > 0) {
        output.WriteEnumArray(3, field_names[4], adVendors_);
      }
      if (adPlaces_.Count > 0) {
        output.WriteMessageArray(4, field_names[1], adPlaces_);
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
      UnknownFields.WriteTo(output);
    }
    
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Returns the cached size if known, otherwise computes it once.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        return CalcSerializedSize();
      }
    }
    
    /// <summary>
    /// The vendor block counts each element's varint payload plus one tag byte per element, since
    /// field 3 tags fit in one byte. Example: vendors [1, 3] give dataSize 2 plus 2 tag bytes, so
    /// 4. Each AdPlace adds its tag, a length prefix and its own SerializedSize through
    /// ComputeMessageSize.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasMixpanelEnabled) {
        size += pb::CodedOutputStream.ComputeBoolSize(1, MixpanelEnabled);
      }
      if (hasConnectionDiagnostics) {
        size += pb::CodedOutputStream.ComputeBoolSize(2, ConnectionDiagnostics);
      }
      {
        int dataSize = 0;
        if (adVendors_.Count > 0) {
          foreach (Types.AdVendor element in adVendors_) {
            dataSize += pb::CodedOutputStream.ComputeEnumSizeNoTag((int) element);
          }
          size += dataSize;
          size += 1 * adVendors_.Count;
        }
      }
      foreach (global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace element in AdPlacesList) {
        size += pb::CodedOutputStream.ComputeMessageSize(4, element);
      }
      if (hasAdTimeout) {
        size += pb::CodedOutputStream.ComputeUInt32Size(5, AdTimeout);
      }
      if (hasAdAccountFlags) {
        size += pb::CodedOutputStream.ComputeUInt32Size(6, AdAccountFlags);
      }
      if (hasAdShowAfterRating) {
        size += pb::CodedOutputStream.ComputeBoolSize(7, AdShowAfterRating);
      }
      size += UnknownFields.SerializedSize;
      memoizedSerializedSize = size;
      return size;
    }
    /// <summary>
    /// Each overload starts a new Builder, merges the input and finishes with BuildParsed.
    /// </summary>
    public static ConfigIos ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfigIos ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ConfigIos ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfigIos ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ConfigIos ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfigIos ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ConfigIos ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static ConfigIos ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static ConfigIos ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfigIos ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes both lists so the built message, and any list view of it, can no longer be changed.
    /// It is called for the default instance and by BuildPartial.
    /// </summary>
    private ConfigIos MakeReadOnly() {
      adVendors_.MakeReadOnly();
      adPlaces_.MakeReadOnly();
      return this;
    }
    
    /// <summary>
    /// CreateBuilder(prototype) and ToBuilder share the given message until the first change.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ConfigIos prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Touches the file-level descriptor so its static initializer runs first; the comparison
    /// result is discarded.
    /// </summary>
    static ConfigIos() {
      object.ReferenceEquals(global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ConfigIos.Descriptor, null);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilder<ConfigIos, Builder> {
      /// <summary>
      /// Same copy-on-write scheme as the AdPlace builder: result is shared while the flag is true.
      /// </summary>
      private bool resultIsReadOnly;
      private ConfigIos result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      /// <summary>
      /// Starts out sharing the default instance; no allocation happens until a change.
      /// </summary>
      public Builder() {
        result = ConfigIos.DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(ConfigIos cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copies the shared message into a new one by merging. Because merging appends to the lists,
      /// the new instance starts with empty lists and ends with the same elements. The flag is
      /// cleared before the merge so that MergeFrom's own PrepareBuilder call does not recurse.
      /// </summary>
      private ConfigIos PrepareBuilder() {
        if (resultIsReadOnly) {
          ConfigIos original = result;
          result = new ConfigIos();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      /// <summary>
      /// True only if every AdPlace in the current result has place set.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override ConfigIos MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Returns to sharing the default instance; a message already built from this builder keeps
      /// its values.
      /// </summary>
      public override Builder Clear() {
        result = ConfigIos.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result is shared again. A private one is copied by merging, so the two builders
      /// stay independent.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Descriptor; }
      }
      
      public override ConfigIos DefaultInstanceForType {
        get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.DefaultInstance; }
      }
      
      /// <summary>
      /// Does not check IsInitialized. It freezes the lists of the private copy and marks it
      /// read-only, so the next change on this builder copies again.
      /// </summary>
      public override ConfigIos BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Any other message type is handled by the base class's generic merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessage other) {
        if (other is ConfigIos) {
          return MergeFrom((ConfigIos) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Scalars are taken from other only when present there. Repeated lists are appended, not
      /// replaced, so merging 2 ad places into a builder that holds 3 leaves 5, with duplicates
      /// kept.
      /// </summary>
      public override Builder MergeFrom(ConfigIos other) {
        if (other == global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasMixpanelEnabled) {
          MixpanelEnabled = other.MixpanelEnabled;
        }
        if (other.HasConnectionDiagnostics) {
          ConnectionDiagnostics = other.ConnectionDiagnostics;
        }
        if (other.adVendors_.Count != 0) {
          result.adVendors_.Add(other.adVendors_);
        }
        if (other.adPlaces_.Count != 0) {
          result.adPlaces_.Add(other.adPlaces_);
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
      /// Parses with an empty extension registry.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Same tag loop as the AdPlace parser. Repeated fields accumulate across the input: every
      /// occurrence of tag 24, 26 or 34 appends, so a field split over several chunks still ends up
      /// in one list.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A named field is mapped to its wire tag by binary search over the sorted names;
          // unmatched names are kept as unknown fields.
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
          // A tag combines field number and wire type, so tag 26 is field 3 with wire type 2
          // (length-delimited) and tag 34 is field 4 with wire type 2.
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            // Field 1 bool; the read result becomes the presence flag.
            case 8: {
              result.hasMixpanelEnabled = input.ReadBool(ref result.mixpanelEnabled_);
              break;
            }
            case 16: {
              result.hasConnectionDiagnostics = input.ReadBool(ref result.connectionDiagnostics_);
              break;
            }
            // ReadEnumArray handles both the single-value and the packed encoding. Values that are
            // not AdVendor members come back in unknown and are saved as unknown varint field 3.
            case 24:
            case 26: {
              scg::ICollection<object> unknown;
              input.ReadEnumArray(tag, field_name, result.adVendors_, out unknown);
              if(unknown != null) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                foreach(object rawValue in unknown) {
                  if (rawValue is int) unknownFields.MergeVarintField(3, (ulong)(int) rawValue);
                }
              }
              break;
            }
            // Each length-delimited occurrence is parsed as one AdPlace, using its default
            // instance as the prototype, and appended.
            case 34: {
              input.ReadMessageArray(tag, field_name, result.adPlaces_, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.DefaultInstance, extensionRegistry);
              break;
            }
            // Field 5, tag 40 = 5 << 3.
            case 40: {
              result.hasAdTimeout = input.ReadUInt32(ref result.adTimeout_);
              break;
            }
            case 48: {
              result.hasAdAccountFlags = input.ReadUInt32(ref result.adAccountFlags_);
              break;
            }
            case 56: {
              result.hasAdShowAfterRating = input.ReadBool(ref result.adShowAfterRating_);
              break;
            }
          }
        }
        
        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }
      
      
      #region Properties
      public bool HasMixpanelEnabled {
        get { return result.hasMixpanelEnabled; }
      }
      public bool MixpanelEnabled {
        get { return result.MixpanelEnabled; }
        set { SetMixpanelEnabled(value); }
      }
      /// <summary>
      /// Copies if shared, then sets the value and the flag together; an explicit true is still
      /// recorded as present and written out.
      /// </summary>
      public Builder SetMixpanelEnabled(bool value) {
        PrepareBuilder();
        result.hasMixpanelEnabled = true;
        result.mixpanelEnabled_ = value;
        return this;
      }
      /// <summary>
      /// Resets to true, the declared default, not false, with the flag off.
      /// </summary>
      public Builder ClearMixpanelEnabled() {
        PrepareBuilder();
        result.hasMixpanelEnabled = false;
        result.mixpanelEnabled_ = true;
        return this;
      }
      
      public bool HasConnectionDiagnostics {
        get { return result.hasConnectionDiagnostics; }
      }
      public bool ConnectionDiagnostics {
        get { return result.ConnectionDiagnostics; }
        set { SetConnectionDiagnostics(value); }
      }
      public Builder SetConnectionDiagnostics(bool value) {
        PrepareBuilder();
        result.hasConnectionDiagnostics = true;
        result.connectionDiagnostics_ = value;
        return this;
      }
      public Builder ClearConnectionDiagnostics() {
        PrepareBuilder();
        result.hasConnectionDiagnostics = false;
        result.connectionDiagnostics_ = true;
        return this;
      }
      
      /// <summary>
      /// Goes through PrepareBuilder and returns the builder's own mutable list, so edits to it
      /// change this builder directly; the list is frozen once the message is built.
      /// </summary>
      public pbc::IPopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdVendor> AdVendorsList {
        get { return PrepareBuilder().adVendors_; }
      }
      /// <summary>
      /// Count and index reads go to result directly and never trigger a copy.
      /// </summary>
      public int AdVendorsCount {
        get { return result.AdVendorsCount; }
      }
      public global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdVendor GetAdVendors(int index) {
        return result.GetAdVendors(index);
      }
      /// <summary>
      /// Replaces the element at index; an index outside the list fails in the list's indexer.
      /// </summary>
      public Builder SetAdVendors(int index, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdVendor value) {
        PrepareBuilder();
        result.adVendors_[index] = value;
        return this;
      }
      /// <summary>
      /// Appends one vendor after the copy step.
      /// </summary>
      public Builder AddAdVendors(global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdVendor value) {
        PrepareBuilder();
        result.adVendors_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends all values in order after the copy step.
      /// </summary>
      public Builder AddRangeAdVendors(scg::IEnumerable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdVendor> values) {
        PrepareBuilder();
        result.adVendors_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the list in the private copy, leaving any shared original as it was.
      /// </summary>
      public Builder ClearAdVendors() {
        PrepareBuilder();
        result.adVendors_.Clear();
        return this;
      }
      
      /// <summary>
      /// Returns the builder's own mutable AdPlace list, creating the private copy first.
      /// </summary>
      public pbc::IPopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace> AdPlacesList {
        get { return PrepareBuilder().adPlaces_; }
      }
      public int AdPlacesCount {
        get { return result.AdPlacesCount; }
      }
      public global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace GetAdPlaces(int index) {
        return result.GetAdPlaces(index);
      }
      /// <summary>
      /// Null is rejected before the copy step, so a failed call leaves the builder untouched.
      /// </summary>
      public Builder SetAdPlaces(int index, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.adPlaces_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given builder now and stores that finished message. Changing builderForValue
      /// afterwards does not alter the stored element, because Build marks its result read-only.
      /// </summary>
      public Builder SetAdPlaces(int index, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.adPlaces_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Null is rejected before anything changes.
      /// </summary>
      public Builder AddAdPlaces(global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.adPlaces_.Add(value);
        return this;
      }
      /// <summary>
      /// Stores the built message, so later edits to builderForValue do not reach this list.
      /// </summary>
      public Builder AddAdPlaces(global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.adPlaces_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends all items from values in order, after the copy step.
      /// </summary>
      public Builder AddRangeAdPlaces(scg::IEnumerable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace> values) {
        PrepareBuilder();
        result.adPlaces_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the list in the private copy, leaving the shared original as it was.
      /// </summary>
      public Builder ClearAdPlaces() {
        PrepareBuilder();
        result.adPlaces_.Clear();
        return this;
      }
      
      /// <summary>
      /// Reads the presence flag without copying.
      /// </summary>
      public bool HasAdTimeout {
        get { return result.hasAdTimeout; }
      }
      [global::System.CLSCompliant(false)]
      public uint AdTimeout {
        get { return result.AdTimeout; }
        set { SetAdTimeout(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetAdTimeout(uint value) {
        PrepareBuilder();
        result.hasAdTimeout = true;
        result.adTimeout_ = value;
        return this;
      }
      /// <summary>
      /// Restores the declared default 10, not 0, with the flag off.
      /// </summary>
      public Builder ClearAdTimeout() {
        PrepareBuilder();
        result.hasAdTimeout = false;
        result.adTimeout_ = 10;
        return this;
      }

      public bool HasAdAccountFlags {
        get { return result.hasAdAccountFlags; }
      }
      [global::System.CLSCompliant(false)]
      public uint AdAccountFlags {
        get { return result.AdAccountFlags; }
        set { SetAdAccountFlags(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetAdAccountFlags(uint value) {
        PrepareBuilder();
        result.hasAdAccountFlags = true;
        result.adAccountFlags_ = value;
        return this;
      }
      /// <summary>
      /// Also restores 10 rather than 0, with the flag off.
      /// </summary>
      public Builder ClearAdAccountFlags() {
        PrepareBuilder();
        result.hasAdAccountFlags = false;
        result.adAccountFlags_ = 10;
        return this;
      }

      public bool HasAdShowAfterRating {
        get { return result.hasAdShowAfterRating; }
      }
      public bool AdShowAfterRating {
        get { return result.AdShowAfterRating; }
        set { SetAdShowAfterRating(value); }
      }
      /// <summary>
      /// Records presence even for true, so the value is written out though it equals the default.
      /// </summary>
      public Builder SetAdShowAfterRating(bool value) {
        PrepareBuilder();
        result.hasAdShowAfterRating = true;
        result.adShowAfterRating_ = value;
        return this;
      }
      /// <summary>
      /// Restores true with the flag off.
      /// </summary>
      public Builder ClearAdShowAfterRating() {
        PrepareBuilder();
        result.hasAdShowAfterRating = false;
        result.adShowAfterRating_ = true;
        return this;
      }
      #endregion
    }

    /// <summary>
    /// Sorted ordinally for the binary search in MergeFrom. The tag array below pairs with it by
    /// index; for example "ad_vendors" maps to 24, the unpacked tag, which the switch handles
    /// together with 26.
    /// </summary>
    static readonly string[] _configIosFieldNames = new string[] { "ad_account_flags", "ad_places", "ad_show_after_rating", "ad_timeout", "ad_vendors", "connection_diagnostics", "mixpanel_enabled" };
    static readonly uint[] _configIosFieldTags = new uint[] { 48, 34, 56, 40, 24, 16, 8 };
  }
  #endregion
  
}

#endregion Designer generated code
