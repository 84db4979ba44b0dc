/*
 * A protocol buffer message with a repeated enum list (field 1), a repeated list of nested Package
 * messages (field 2), an optional login string (field 3) and two optional unsigned counters
 * (fields 4 and 5), together with its Builder. Every ParseFrom overload creates a Builder, feeds
 * the input through Builder.MergeFrom(ICodedInputStream), and returns the result of BuildParsed.
 * The Builder shares a frozen instance until its first change, copies it at that point, and
 * freezes it again when built. WriteTo and CalcSerializedSize rely on the tag and name tables
 * declared at the top of the message class.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class UserStatus : pb::GeneratedMessage<UserStatus, UserStatus.Builder> {
    /// <summary>
    /// Shared empty message with both lists frozen; the parameterless Builder and Clear start from
    /// it, and MergeFrom treats it as having nothing to merge.
    /// </summary>
    private static readonly UserStatus defaultInstance = new UserStatus().MakeReadOnly();
    /// <summary>
    /// Kept in ordinal alphabetical order because the parser looks names up with
    /// Array.BinarySearch; reordering these entries without reordering the tag array breaks
    /// name-based parsing.
    /// </summary>
    private static readonly string[] _userStatusFieldNames = new string[] { "devices_max", "devices_used", "login", "packages", "packages_list" };
    /// <summary>
    /// Each entry matches the name at the same index and is the field number shifted left three
    /// bits plus the wire type: devices_max is 4&lt;&lt;3|0 = 32, login is 3&lt;&lt;3|2 = 26,
    /// packages_list is 1&lt;&lt;3|0 = 8.
    /// </summary>
    private static readonly uint[] _userStatusFieldTags = new uint[] { 32, 40, 26, 18, 8 };
    
    /// <summary>
    /// Private, so instances come only from the default instance or from a Builder.
    /// </summary>
    private UserStatus() { }
    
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
      get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.UserStatus.internal__static_proto_api_UserStatus__Descriptor; }
    }
    
    protected override pb::FieldAccess.FieldAccessorTable<UserStatus, UserStatus.Builder> InternalFieldAccessors {
      get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.UserStatus.internal__static_proto_api_UserStatus__FieldAccessorTable; }
    }
    
    public const int PackagesListFieldNumber = 1;
    private pbc::PopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Types.Id> packagesList_ = new pbc::PopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Types.Id>();
    /// <summary>
    /// Returns a read-only wrapper, so callers cannot change the enum list of a built message
    /// through this property.
    /// </summary>
    public scg::IList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Types.Id> PackagesListList {
      get { return pbc::Lists.AsReadOnly(packagesList_); }
    }
    public int PackagesListCount {
      get { return packagesList_.Count; }
    }
    public global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Types.Id GetPackagesList(int index) {
      return packagesList_[index];
    }
    
    public const int PackagesFieldNumber = 2;
    private pbc::PopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package> packages_ = new pbc::PopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package>();
    /// <summary>
    /// Returns the list itself rather than a wrapper; on built messages MakeReadOnly has already
    /// frozen it.
    /// </summary>
    public scg::IList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package> PackagesList {
      get { return packages_; }
    }
    public int PackagesCount {
      get { return packages_.Count; }
    }
    public global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package GetPackages(int index) {
      return packages_[index];
    }
    
    public const int LoginFieldNumber = 3;
    /// <summary>
    /// The flag records whether the field was set, which lets a login explicitly set to "" be told
    /// apart from an absent one. The devices fields below follow the same pattern.
    /// </summary>
    private bool hasLogin;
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
    /// Only nested Package messages are checked, because none of this message's own fields is
    /// required.
    /// </summary>
    public override bool IsInitialized {
      get {
        foreach (global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package element in PackagesList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize here fills the size cache before anything is written; the returned
      // value itself goes unused.
      int size = SerializedSize;
      string[] field_names = _userStatusFieldNames;
      if (packagesList_.Count > 0) {
        // Index 4 is used because the name table is alphabetical, so packages_list sits last even
        // though it is field 1. Each write below picks its name index the same way.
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
      // Fields that were kept from parsing but are not recognised are written back after the known
      // ones.
      UnknownFields.WriteTo(output);
    }
    
    /// <summary>
    /// -1 means the size has not been computed yet; after the first computation, every later call
    /// returns the cached value.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get { int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        return CalcSerializedSize();
      }
    }
    
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      {
        int dataSize = 0;
        // Enum elements are written unpacked, so each one costs its varint value plus a one-byte
        // tag (tag 8 fits in a single byte). For example, two ids with small values of 1 and 2
        // give dataSize 2 plus 2 tag bytes, for 4 in total.
        if (packagesList_.Count > 0) {
          foreach (global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Types.Id element in packagesList_) {
            dataSize += pb::CodedOutputStream.ComputeEnumSizeNoTag((int) element);
          }
          size += dataSize;
          size += 1 * packagesList_.Count;
        }
      }
      foreach (global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package element in PackagesList) {
        // ComputeMessageSize covers the tag, the length prefix and the nested message body.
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
    public static UserStatus ParseFrom(pb::ByteString data) {
      // Every ParseFrom overload runs this same path: it merges into a fresh Builder, then freezes
      // the result with BuildParsed.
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
      // Reads a length prefix first, so several messages can be read one after another from the
      // same stream.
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
    /// Freezes both repeated lists in place and returns the same instance. Scalar fields are
    /// protected because the message class has no setters.
    /// </summary>
    private UserStatus MakeReadOnly() {
      packagesList_.MakeReadOnly();
      packages_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(UserStatus prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Copy-on-write builder. While resultIsReadOnly is true, result may be the shared default or
    /// an instance another holder already owns, so every mutating member first calls
    /// PrepareBuilder.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilder<UserStatus, Builder> {
      private bool resultIsReadOnly;
      private UserStatus result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Holds the prototype without copying it; the copy is only made on the first change.
      /// </summary>
      internal Builder(UserStatus cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// If result is frozen, replaces it with a new instance and copies the old contents into it.
      /// The flag is cleared before MergeFrom runs, because MergeFrom itself calls PrepareBuilder
      /// and would otherwise copy again.
      /// </summary>
      private UserStatus PrepareBuilder() {
        if (resultIsReadOnly) {
          UserStatus original = result;
          result = new UserStatus();
          resultIsReadOnly = false;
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
      
      /// <summary>
      /// Resets by pointing back at the shared default instead of emptying the lists, which avoids
      /// allocating anything until the next change.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A frozen result can be shared by the clone. A result that is still mutable is copied into
      /// a new builder, so the two builders never change each other's data.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.UserStatus.Descriptor; }
      }
      
      public override UserStatus DefaultInstanceForType {
        get { return global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.UserStatus.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes result and hands out that same instance. Any later change through this builder
      /// triggers PrepareBuilder, which copies first, so the returned message stays unchanged.
      /// </summary>
      public override UserStatus BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessage other) {
        if (other is UserStatus) {
          return MergeFrom((UserStatus) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Repeated fields are appended, so duplicates are kept. A scalar is overwritten only when
      /// other has it set: if this builder holds login "a" and other has no login, "a" stays.
      /// </summary>
      public override Builder MergeFrom(UserStatus other) {
        if (other == global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.UserStatus.DefaultInstance) return this;
        PrepareBuilder();
        if (other.packagesList_.Count != 0) {
          result.packagesList_.Add(other.packagesList_);
        }
        if (other.packages_.Count != 0) {
          result.packages_.Add(other.packages_);
        }
        if (other.HasLogin) {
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

      /// <summary>
      /// Reads tags until the input ends or an end-group tag arrives. Unknown fields accumulate in
      /// a builder that is created only when first needed, seeded with any unknown fields already
      /// present, and stored back before returning.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag paired with a field name comes from input that identifies fields by name.
          // The name is mapped to its binary tag through the sorted table; names not in the table
          // are kept as unknown fields.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_userStatusFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _userStatusFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A tag of zero that could not be resolved from a name is invalid input.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is nested as a group, so control
              // returns to the caller without reading further.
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
            // Tag 8 is an unpacked varint and tag 10 (1<<3|2) is the packed, length-delimited
            // form; both are accepted when reading, even though WriteTo emits only the unpacked
            // form.
            case 8:
            case 10: {
              scg::ICollection<object> unknown;
              input.ReadEnumArray(tag, field_name, result.packagesList_, out unknown);
              if (unknown != null) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                // Integer values that are not valid enum members are not dropped; they are kept as
                // unknown varint field 1, so writing the message again reproduces them.
                foreach (object rawValue in unknown)
                  if (rawValue is int)
                    unknownFields.MergeVarintField(1, (ulong)(int)rawValue);
              }
              break;
            }
            case 18: {
              // Each element is parsed against Package.DefaultInstance and appended, so repeated
              // occurrences of tag 18 accumulate.
              input.ReadMessageArray(tag, field_name, result.packages_, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.DefaultInstance, extensionRegistry);
              break;
            }
            case 26: {
              // ReadString fills the field through ref and returns whether it succeeded; that
              // result becomes the presence flag.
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
      
      
      public pbc::IPopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Types.Id> PackagesListList {
        // Returns the mutable list after copy-on-write, so changes made through it go straight
        // into this builder's result.
        get { return PrepareBuilder().packagesList_; }
      }
      public int PackagesListCount {
        // Reads without calling PrepareBuilder, because reading never needs a private copy.
        get { return result.PackagesListCount; }
      }
      public global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Types.Id GetPackagesList(int index) {
        return result.GetPackagesList(index);
      }
      public Builder SetPackagesList(int index, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Types.Id value) {
        PrepareBuilder();
        result.packagesList_[index] = value;
        return this;
      }
      public Builder AddPackagesList(global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Types.Id value) {
        PrepareBuilder();
        result.packagesList_.Add(value);
        return this;
      }
      public Builder AddRangePackagesList(scg::IEnumerable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Types.Id> values) {
        PrepareBuilder();
        result.packagesList_.Add(values);
        return this;
      }
      public Builder ClearPackagesList() {
        PrepareBuilder();
        result.packagesList_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package> PackagesList {
        get { return PrepareBuilder().packages_; }
      }
      public int PackagesCount {
        get { return result.PackagesCount; }
      }
      public global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package GetPackages(int index) {
        return result.GetPackages(index);
      }
      public Builder SetPackages(int index, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package value) {
        // A null value is rejected before any copy is made, so a failed call leaves the builder
        // untouched.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.packages_[index] = value;
        return this;
      }
      public Builder SetPackages(int index, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        // The nested builder is built at this point, so later changes to builderForValue do not
        // reach this list.
        result.packages_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddPackages(global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.packages_.Add(value);
        return this;
      }
      public Builder AddPackages(global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.packages_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangePackages(scg::IEnumerable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package> values) {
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
        // Null is rejected; to remove the login, use ClearLogin, which clears the flag and
        // restores "".
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLogin = true;
        result.login_ = value;
        return this;
      }
      public Builder ClearLogin() {
        PrepareBuilder();
        result.hasLogin = false;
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
        // Restores 0 together with a cleared flag, so the field looks the same as it does on a
        // fresh message.
        result.devicesMax_ = 0;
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
        result.devicesUsed_ = 0;
        return this;
      }
    }
    /// <summary>
    /// Touching the descriptor holder's static property runs its type initializer, which makes sure
    /// Descriptor and the accessor table exist before this class uses them.
    /// </summary>
    static UserStatus() {
      object.ReferenceEquals(global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.UserStatus.Descriptor, null);
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
