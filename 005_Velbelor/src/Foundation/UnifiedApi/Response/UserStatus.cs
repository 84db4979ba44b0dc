/*
 * Defines a protocol buffer message with five fields: a repeated enum list (field 1), a repeated
 * Package message list (field 2), a login string (3), and two unsigned counters (4 and 5). Each
 * field has a has-flag that records whether it was set. Instances are immutable once built. A
 * nested Builder writes into a private UserStatus and copies it on the first change, so built
 * messages and DefaultInstance are never altered. Parsing goes through the Builder's MergeFrom and
 * then BuildParsed, while WriteTo and SerializedSize walk the same fields in field-number order.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response {
  
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class UserStatus : pb::GeneratedMessage<UserStatus, UserStatus.Builder> {
    private UserStatus() { }
    /// <summary>
    /// The default instance has its lists frozen at type initialization, so every Builder can share
    /// it until its first mutation forces a copy.
    /// </summary>
    private static readonly UserStatus defaultInstance = new UserStatus().MakeReadOnly();
    /// <summary>
    /// These names must stay in ordinal sort order because the parser binary-searches them. Each
    /// name lines up with the wire tag at the same index in the next array.
    /// </summary>
    private static readonly string[] _userStatusFieldNames = new string[] { "DevicesMax", "DevicesUsed", "Login", "Packages", "PackagesList" };
    /// <summary>
    /// Each tag is field number shifted left three bits plus wire type: DevicesMax 4&lt;&lt;3|0=32,
    /// DevicesUsed 40, Login 3&lt;&lt;3|2=26, Packages 18, PackagesList 1&lt;&lt;3|0=8.
    /// </summary>
    private static readonly uint[] _userStatusFieldTags = new uint[] { 32, 40, 26, 18, 8 };
    public static UserStatus DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override UserStatus DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override UserStatus ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::Foundation.UnifiedApi.Response.Proto.UserStatus.internal__static_Foundation_UnifiedApi_Response_UserStatus__Descriptor; }
    }
		    
    protected override pb::FieldAccess.FieldAccessorTable<UserStatus, UserStatus.Builder> InternalFieldAccessors {
      get { return global::Foundation.UnifiedApi.Response.Proto.UserStatus.internal__static_Foundation_UnifiedApi_Response_UserStatus__FieldAccessorTable; }
    }
    
    public const int PackagesListFieldNumber = 1;
    private pbc::PopsicleList<global::Foundation.UnifiedApi.Response.Package.Types.Id> packagesList_ = new pbc::PopsicleList<global::Foundation.UnifiedApi.Response.Package.Types.Id>();
    /// <summary>
    /// This returns a read-only wrapper over field 1. Note that PackagesList below refers to field
    /// 2, not to this list.
    /// </summary>
    public scg::IList<global::Foundation.UnifiedApi.Response.Package.Types.Id> PackagesListList {
      get { return pbc::Lists.AsReadOnly(packagesList_); }
    }
    public int PackagesListCount {
      get { return packagesList_.Count; }
    }
    public global::Foundation.UnifiedApi.Response.Package.Types.Id GetPackagesList(int index) {
      return packagesList_[index];
    }
    
    public const int PackagesFieldNumber = 2;
    private pbc::PopsicleList<global::Foundation.UnifiedApi.Response.Package> packages_ = new pbc::PopsicleList<global::Foundation.UnifiedApi.Response.Package>();
    /// <summary>
    /// Returns the field 2 list directly. Once the message is built, MakeReadOnly has frozen this
    /// list.
    /// </summary>
    public scg::IList<global::Foundation.UnifiedApi.Response.Package> PackagesList {
      get { return packages_; }
    }
    public int PackagesCount {
      get { return packages_.Count; }
    }
    public global::Foundation.UnifiedApi.Response.Package GetPackages(int index) {
      return packages_[index];
    }
    
    public const int LoginFieldNumber = 3;
    private bool hasLogin;
    /// <summary>
    /// Starts as the empty string rather than null, so Login never returns null even when HasLogin
    /// is false.
    /// </summary>
    private string login_ = "";
    public bool HasLogin {
      get { return hasLogin; }
    }
    public string Login {
      get { return login_; }
    }
    
    public const int DevicesMaxFieldNumber = 4;
    private bool hasDevicesMax;
    private uint devicesMax_;
    public bool HasDevicesMax {
      get { return hasDevicesMax; }
    }
    [global::System.CLSCompliant(false)]
    public uint DevicesMax {
      get { return devicesMax_; }
    }
    
    public const int DevicesUsedFieldNumber = 5;
    private bool hasDevicesUsed;
    private uint devicesUsed_;
    public bool HasDevicesUsed {
      get { return hasDevicesUsed; }
    }
    [global::System.CLSCompliant(false)]
    public uint DevicesUsed {
      get { return devicesUsed_; }
    }
    
    /// <summary>
    /// Only the nested Package messages are checked, so a UserStatus with no packages is always
    /// initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        foreach (global::Foundation.UnifiedApi.Response.Package element in PackagesList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      // Indices follow the sorted name array, not field numbers: [4] is PackagesList, [3]
      // Packages, [2] Login, [0] DevicesMax, [1] DevicesUsed.
      string[] field_names = _userStatusFieldNames;
      if (packagesList_.Count > 0) {
        // Enum values are written one tagged element at a time, matching the per-element tag byte
        // counted in SerializedSize.
        output.WriteEnumArray(1, field_names[4], packagesList_);
      }
      if (packages_.Count > 0) {
        output.WriteMessageArray(2, field_names[3], packages_);
      }
      if (hasLogin) {
        output.WriteString(3, field_names[2], Login);
      }
      if (hasDevicesMax) {
        output.WriteUInt32(4, field_names[0], DevicesMax);
      }
      if (hasDevicesUsed) {
        output.WriteUInt32(5, field_names[1], DevicesUsed);
      }
      // Unknown fields kept from parsing are written last, so data this type cannot interpret
      // survives a round trip.
      UnknownFields.WriteTo(output);
    }

    /// <summary>
    /// A value of -1 means the size has not been computed yet. After the first computation the
    /// cached value is returned as is.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        {
          int dataSize = 0;
          foreach (global::Foundation.UnifiedApi.Response.Package.Types.Id element in PackagesListList) {
            dataSize += pb::CodedOutputStream.ComputeEnumSizeNoTag((int) element);
          }
          size += dataSize;
          // Adds one byte per element for the tag 8, which fits in a single varint byte. For
          // example, two ids with values 1 and 2 give dataSize 2 plus 2 tag bytes, 4 in total.
          size += packagesList_.Count;
        }
        foreach (global::Foundation.UnifiedApi.Response.Package element in PackagesList) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, element);
        }
        if (hasLogin) {
          size += pb::CodedOutputStream.ComputeStringSize(3, Login);
        }
        if (hasDevicesMax) {
          size += pb::CodedOutputStream.ComputeUInt32Size(4, DevicesMax);
        }
        if (hasDevicesUsed) {
          size += pb::CodedOutputStream.ComputeUInt32Size(5, DevicesUsed);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public static UserStatus ParseFrom(pb::ByteString data) {
      // Both steps go through the builder. BuildParsed turns the merged builder into the immutable
      // result.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static UserStatus ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static UserStatus ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static UserStatus ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static UserStatus ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static UserStatus ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static UserStatus ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads a varint length prefix first and consumes only that many bytes, so several messages
      // can share one stream.
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static UserStatus ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static UserStatus ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static UserStatus ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes both lists so any later Add or indexer set on them fails. The builder calls this
    /// when it hands out its result.
    /// </summary>
    private UserStatus MakeReadOnly() {
      packagesList_.MakeReadOnly();
      packages_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this instance and copies it only when first changed.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(UserStatus prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilder<UserStatus, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        // Starts by sharing the frozen default instance. The read-only flag makes the first
        // mutation copy it instead of altering the shared object.
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(UserStatus cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      private bool resultIsReadOnly;
      private UserStatus result;
      
      /// <summary>
      /// Copy-on-write step: if the current result is shared or already built, it is replaced with
      /// a fresh mutable instance and the old contents are merged in. Every mutator calls this
      /// before touching result.
      /// </summary>
      private UserStatus PrepareBuilder() {
        if (resultIsReadOnly) {
          UserStatus original = result;
          result = new UserStatus();
          resultIsReadOnly = false;
          // Merging a default original returns at once, so a fresh builder's first mutation costs
          // only the allocation.
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override UserStatus MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared read-only result can be reused by the clone. A mutable one must be copied, or
      /// both builders would change the same object.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::Foundation.UnifiedApi.Response.UserStatus.Descriptor; }
      }
      
      public override UserStatus DefaultInstanceForType {
        get { return global::Foundation.UnifiedApi.Response.UserStatus.DefaultInstance; }
      }
      
      /// <summary>
      /// Marks the result as read-only instead of copying it. The builder keeps a reference, and
      /// its next mutation copies again through PrepareBuilder, so the returned message is never
      /// changed afterwards.
      /// </summary>
      public override UserStatus BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Uses the typed merge when possible. Other message types fall back to the base class's
      /// descriptor-driven merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessage other) {
        if (other is UserStatus) {
          return MergeFrom((UserStatus) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(UserStatus other) {
        // Reference comparison with the default instance skips merging, because it carries no set
        // fields and no unknown fields.
        if (other == global::Foundation.UnifiedApi.Response.UserStatus.DefaultInstance) return this;
        PrepareBuilder();
        if (other.packagesList_.Count != 0) {
          // Repeated fields are appended, not replaced: merging a message with 2 ids into one with
          // 3 gives 5.
          result.packagesList_.Add(other.packagesList_);
        }
        if (other.packages_.Count != 0) {
          result.packages_.Add(other.packages_);
        }
        if (other.HasLogin) {
          // Scalar fields overwrite only when the other message has them set, so unset fields
          // there leave existing values alone.
          Login = other.Login;
        }
        if (other.HasDevicesMax) {
          DevicesMax = other.DevicesMax;
        }
        if (other.HasDevicesUsed) {
          DevicesUsed = other.DevicesUsed;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a field name comes from a name-based reader. The name is mapped to its
          // binary tag through the sorted name array, and names not found are kept as unknown
          // fields.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_userStatusFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _userStatusFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                // The unknown-field builder is created lazily and seeded with existing unknown
                // fields, so earlier ones are kept. It is stored back only if something was added.
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag with no name is not a valid protocol buffer tag, so parsing stops with
              // an exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is embedded as a group. Unknown fields
              // collected so far are saved before returning.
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
            case 8:
            // Tag 8 is one unpacked enum varint and tag 10 (1<<3|2) is a packed length-delimited
            // run. Both forms are accepted for field 1.
            case 10: {
              scg::ICollection<object> unknown;
              input.ReadEnumArray(tag, field_name, result.packagesList_, out unknown);
              if (unknown != null) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                foreach (object rawValue in unknown)
                  if (rawValue is int) unknownFields.MergeVarintField(1, (ulong)(int)rawValue);
              }
              break;
            }
            case 18: {
              // Each element is parsed starting from the Package default instance and appended to
              // the existing list.
              input.ReadMessageArray(tag, field_name, result.packages_, global::Foundation.UnifiedApi.Response.Package.DefaultInstance, extensionRegistry);
              break;
            }
            case 26: {
              // ReadString returns whether a value was read, and that result becomes the has-flag.
              result.hasLogin = input.ReadString(ref result.login_);
              break;
            }
            case 32: {
              result.hasDevicesMax = input.ReadUInt32(ref result.devicesMax_);
              break;
            }
            case 40: {
              result.hasDevicesUsed = input.ReadUInt32(ref result.devicesUsed_);
              break;
            }
          }
        }
        
        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }
      
      public pbc::IPopsicleList<global::Foundation.UnifiedApi.Response.Package.Types.Id> PackagesListList {
        // Returns the live mutable list after copy-on-write, so changes through it go straight
        // into the message being built.
        get { return PrepareBuilder().packagesList_; }
      }
      public int PackagesListCount {
        // Read-only accessors use result directly and skip PrepareBuilder, since reading never
        // needs a private copy.
        get { return result.PackagesListCount; }
      }
      public global::Foundation.UnifiedApi.Response.Package.Types.Id GetPackagesList(int index) {
        return result.GetPackagesList(index);
      }
      public Builder SetPackagesList(int index, global::Foundation.UnifiedApi.Response.Package.Types.Id value) {
        PrepareBuilder();
        result.packagesList_[index] = value;
        return this;
      }
      public Builder AddPackagesList(global::Foundation.UnifiedApi.Response.Package.Types.Id value) {
        PrepareBuilder();
        result.packagesList_.Add(value);
        return this;
      }
      public Builder AddRangePackagesList(scg::IEnumerable<global::Foundation.UnifiedApi.Response.Package.Types.Id> values) {
        PrepareBuilder();
        result.packagesList_.Add(values);
        return this;
      }
      public Builder ClearPackagesList() {
        PrepareBuilder();
        result.packagesList_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<global::Foundation.UnifiedApi.Response.Package> PackagesList {
        get { return PrepareBuilder().packages_; }
      }
      public int PackagesCount {
        get { return result.PackagesCount; }
      }
      public global::Foundation.UnifiedApi.Response.Package GetPackages(int index) {
        return result.GetPackages(index);
      }
      public Builder SetPackages(int index, global::Foundation.UnifiedApi.Response.Package value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.packages_[index] = value;
        return this;
      }
      public Builder SetPackages(int index, global::Foundation.UnifiedApi.Response.Package.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        // The nested builder is built at this call, so later changes to builderForValue do not
        // reach this message.
        result.packages_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddPackages(global::Foundation.UnifiedApi.Response.Package value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.packages_.Add(value);
        return this;
      }
      public Builder AddPackages(global::Foundation.UnifiedApi.Response.Package.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.packages_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangePackages(scg::IEnumerable<global::Foundation.UnifiedApi.Response.Package> values) {
        PrepareBuilder();
        result.packages_.Add(values);
        return this;
      }
      public Builder ClearPackages() {
        PrepareBuilder();
        result.packages_.Clear();
        return this;
      }
      
      public bool HasLogin {
        get { return result.hasLogin; }
      }
      public string Login {
        get { return result.Login; }
        set { SetLogin(value); }
      }
      public Builder SetLogin(string value) {
        // Null is rejected here, so Login, HasLogin and the serializer never see a null string.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLogin = true;
        result.login_ = value;
        return this;
      }
      public Builder ClearLogin() {
        PrepareBuilder();
        result.hasLogin = false;
        // Clearing restores the empty-string default and drops the has-flag, so the field is no
        // longer written.
        result.login_ = "";
        return this;
      }
      
      public bool HasDevicesMax {
        get { return result.hasDevicesMax; }
      }
      [global::System.CLSCompliant(false)]
      public uint DevicesMax {
        get { return result.DevicesMax; }
        set { SetDevicesMax(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetDevicesMax(uint value) {
        PrepareBuilder();
        result.hasDevicesMax = true;
        result.devicesMax_ = value;
        return this;
      }
      public Builder ClearDevicesMax() {
        PrepareBuilder();
        result.hasDevicesMax = false;
        // Resets to zero and clears the has-flag. A value of 0 set explicitly would still be
        // serialized, while a cleared one would not.
        result.devicesMax_ = 0U;
        return this;
      }
      
      public bool HasDevicesUsed {
        get { return result.hasDevicesUsed; }
      }
      [global::System.CLSCompliant(false)]
      public uint DevicesUsed {
        get { return result.DevicesUsed; }
        set { SetDevicesUsed(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetDevicesUsed(uint value) {
        PrepareBuilder();
        result.hasDevicesUsed = true;
        result.devicesUsed_ = value;
        return this;
      }
      public Builder ClearDevicesUsed() {
        PrepareBuilder();
        result.hasDevicesUsed = false;
        result.devicesUsed_ = 0U;
        return this;
      }
    }
    static UserStatus() {
      // Reading the descriptor runs the Proto.UserStatus type initializer before this type is
      // used. The comparison result is discarded.
      object.ReferenceEquals(global::Foundation.UnifiedApi.Response.Proto.UserStatus.Descriptor, null);
    }
  }
  
  #endregion
  
}
