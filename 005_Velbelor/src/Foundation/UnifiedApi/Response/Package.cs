/*
 * Defines a protocol-buffer message holding a subscription package: a required enum Id, and
 * optional IsActive and ExpirationDate values, each paired with a has-flag. Package instances are
 * read through getters and built or parsed only through the nested Builder. The Builder shares an
 * existing Package until its first change, then copies it into a private instance. Parsing reads
 * tags from an input stream, or field names that it maps to tags through two parallel static
 * arrays. Anything it does not recognise is kept as unknown fields so that it is written back out
 * by WriteTo.
 */
using System;
using System.Diagnostics;
using System.IO;
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.FieldAccess;

namespace Foundation.UnifiedApi.Response
{
    /// <summary>
    /// Subscription package of a user as sent by the server.
    /// </summary>
    [DebuggerNonUserCode]
    public sealed class Package : GeneratedMessage<Package, Package.Builder>
    {
        /// <summary>
        /// Shared empty instance: every new Builder starts from it, and MergeFrom(Package) treats a
        /// merge from it as a no-op.
        /// </summary>
        private static readonly Package defaultInstance;
        /// <summary>
        /// Field names in the order that Array.BinarySearch in MergeFrom needs (ordinal order);
        /// index 0 is field 3, index 1 is field 1 and index 2 is field 2.
        /// </summary>
        private static readonly string[] _packageFieldNames;
        /// <summary>
        /// Wire tags matching _packageFieldNames index by index. Each tag is the field number
        /// shifted left by three, with wire type 0 (varint): field 3 gives 24, field 1 gives 8 and
        /// field 2 gives 16.
        /// </summary>
        private static readonly uint[] _packageFieldTags;

        public const int IdFieldNumber = 1;
        private bool hasId;
        /// <summary>
        /// An unset Id reads as ELITE (1), so only HasId tells an explicit ELITE apart from an
        /// absent field.
        /// </summary>
        private Package.Types.Id id_ = Package.Types.Id.ELITE;

        public const int IsActiveFieldNumber = 2;
        private bool hasIsActive;
        private bool isActive_;

        public const int ExpirationDateFieldNumber = 3;
        private bool hasExpirationDate;
        private uint expirationDate_;

        /// <summary>
        /// Cached byte size of the serialized message; -1 means it has not been computed yet.
        /// </summary>
        private int memoizedSerializedSize = -1;

        private Package()
        {
        }

        static Package()
        {
            // The default instance must exist before any Builder is created, because the Builder
            // constructor reads it.
            defaultInstance = new Package().MakeReadOnly();
            _packageFieldNames = new string[]
            {
                Descriptor.FindFieldByNumber(ExpirationDateFieldNumber).Name,
                Descriptor.FindFieldByNumber(IdFieldNumber).Name,
                Descriptor.FindFieldByNumber(IsActiveFieldNumber).Name
            };
            _packageFieldTags = new uint[] { 24, 8, 16 };
            // The comparison result is discarded; reading the property runs the static
            // initialisation of the descriptor-holding class before any descriptor lookup.
            object.ReferenceEquals(global::Foundation.UnifiedApi.Response.Proto.Package.Descriptor, null);
        }

        public static Package DefaultInstance
        {
            get { return defaultInstance; }
        }

        public override Package DefaultInstanceForType
        {
            get { return DefaultInstance; }
        }

        protected override Package ThisMessage
        {
            get { return this; }
        }

        public static MessageDescriptor Descriptor
        {
            get { return global::Foundation.UnifiedApi.Response.Proto.Package.internal__static_Foundation_UnifiedApi_Response_Package__Descriptor; }
        }

        protected override FieldAccessorTable<Package, Package.Builder> InternalFieldAccessors
        {
            get { return global::Foundation.UnifiedApi.Response.Proto.Package.internal__static_Foundation_UnifiedApi_Response_Package__FieldAccessorTable; }
        }

        public bool HasId
        {
            get { return hasId; }
        }

        public Package.Types.Id Id
        {
            get { return id_; }
        }

        public bool HasIsActive
        {
            get { return hasIsActive; }
        }

        public bool IsActive
        {
            get { return isActive_; }
        }

        public bool HasExpirationDate
        {
            get { return hasExpirationDate; }
        }

        [CLSCompliant(false)]
        public uint ExpirationDate
        {
            get { return expirationDate_; }
        }

        /// <summary>
        /// Field 1 is the only field whose absence makes the message uninitialized; IsActive and
        /// ExpirationDate may be missing.
        /// </summary>
        public override bool IsInitialized
        {
            get
            {
                if (!hasId) return false;
                return true;
            }
        }

        /// <summary>
        /// Writes only the fields whose has-flag is set, in field-number order, then the preserved
        /// unknown fields. CalcSerializedSize runs first so the size is cached before writing.
        /// </summary>
        public override void WriteTo(ICodedOutputStream output)
        {
            CalcSerializedSize();
            string[] fieldNames = _packageFieldNames;
            if (hasId)
            {
                // The name index differs from the field number: the Id name sits at index 1 of the
                // sorted names array, IsActive at 2 and ExpirationDate at 0.
                output.WriteEnum(1, fieldNames[1], (int)Id, Id);
            }
            if (hasIsActive)
            {
                output.WriteBool(2, fieldNames[2], IsActive);
            }
            if (hasExpirationDate)
            {
                output.WriteUInt32(3, fieldNames[0], ExpirationDate);
            }
            UnknownFields.WriteTo(output);
        }

        public override int SerializedSize
        {
            get
            {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                return CalcSerializedSize();
            }
        }

        /// <summary>
        /// Sums the encoded size of each present field plus the unknown fields, then caches the
        /// total. For example, Id = ELITE alone costs one tag byte plus one varint byte, which is
        /// 2.
        /// </summary>
        private int CalcSerializedSize()
        {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            if (hasId)
            {
                size += CodedOutputStream.ComputeEnumSize(1, (int)Id);
            }
            if (hasIsActive)
            {
                size += CodedOutputStream.ComputeBoolSize(2, IsActive);
            }
            if (hasExpirationDate)
            {
                size += CodedOutputStream.ComputeUInt32Size(3, ExpirationDate);
            }
            size += UnknownFields.SerializedSize;
            memoizedSerializedSize = size;
            return size;
        }

        /// <summary>
        /// Every ParseFrom and ParseDelimitedFrom overload follows the same path: a fresh builder,
        /// a merge from the input, then BuildParsed. The delimited variants first read a length
        /// prefix and consume only that many bytes.
        /// </summary>
        public static Package ParseFrom(ByteString data)
        {
            return CreateBuilder().MergeFrom(data).BuildParsed();
        }

        public static Package ParseFrom(ByteString data, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }

        public static Package ParseFrom(byte[] data)
        {
            return CreateBuilder().MergeFrom(data).BuildParsed();
        }

        public static Package ParseFrom(byte[] data, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }

        public static Package ParseFrom(Stream input)
        {
            return CreateBuilder().MergeFrom(input).BuildParsed();
        }

        public static Package ParseFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }

        public static Package ParseDelimitedFrom(Stream input)
        {
            return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }

        public static Package ParseDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }

        public static Package ParseFrom(ICodedInputStream input)
        {
            return CreateBuilder().MergeFrom(input).BuildParsed();
        }

        public static Package ParseFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }

        /// <summary>
        /// Returns the instance unchanged; all fields are value types, so nothing needs freezing,
        /// and read-only status is tracked by the Builder's flag instead.
        /// </summary>
        private Package MakeReadOnly()
        {
            return this;
        }

        public static Builder CreateBuilder()
        {
            return new Builder();
        }

        /// <summary>
        /// The returned builder shares this instance and only copies it on its first change.
        /// </summary>
        public override Builder ToBuilder()
        {
            return CreateBuilder(this);
        }

        public override Builder CreateBuilderForType()
        {
            return new Builder();
        }

        public static Builder CreateBuilder(Package prototype)
        {
            return new Builder(prototype);
        }

        [DebuggerNonUserCode]
        public sealed class Builder : GeneratedBuilder<Package, Package.Builder>
        {
            /// <summary>
            /// True while result may be shared with other builders or callers, so it must be copied
            /// before any change.
            /// </summary>
            private bool resultIsReadOnly;
            private Package result;

            protected override Builder ThisBuilder
            {
                get { return this; }
            }

            public Builder()
            {
                result = DefaultInstance;
                resultIsReadOnly = true;
            }

            internal Builder(Package cloneFrom)
            {
                result = cloneFrom;
                resultIsReadOnly = true;
            }

            /// <summary>
            /// Copy-on-write step that every setter and merge calls before writing. The flag is
            /// cleared before MergeFrom(original), so the nested PrepareBuilder call inside that
            /// merge does nothing and cannot recurse. When original is the default instance, the
            /// merge returns at once and leaves the fresh instance empty.
            /// </summary>
            private Package PrepareBuilder()
            {
                if (resultIsReadOnly)
                {
                    Package original = result;
                    result = new Package();
                    resultIsReadOnly = false;
                    MergeFrom(original);
                }
                return result;
            }

            public override bool IsInitialized
            {
                get { return result.IsInitialized; }
            }

            protected override Package MessageBeingBuilt
            {
                get { return PrepareBuilder(); }
            }

            /// <summary>
            /// Points back at the shared default instance instead of clearing fields, so no
            /// allocation happens until the next change.
            /// </summary>
            public override Builder Clear()
            {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
            }

            /// <summary>
            /// A read-only result can be shared by both builders; a result that is still being
            /// edited is copied so the two builders do not affect each other.
            /// </summary>
            public override Builder Clone()
            {
                if (resultIsReadOnly)
                {
                    return new Builder(result);
                }
                return new Builder().MergeFrom(result);
            }

            public override MessageDescriptor DescriptorForType
            {
                get { return Package.Descriptor; }
            }

            public override Package DefaultInstanceForType
            {
                get { return Package.DefaultInstance; }
            }

            /// <summary>
            /// Marks the result read-only so that a later setter on this builder copies it, instead
            /// of changing the message already returned. A message that lacks Id is still returned.
            /// </summary>
            public override Package BuildPartial()
            {
                if (resultIsReadOnly)
                {
                    return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
            }

            /// <summary>
            /// Messages of any other type go through the base class merge.
            /// </summary>
            public override Builder MergeFrom(IMessage other)
            {
                if (other is Package)
                {
                    return MergeFrom((Package)other);
                }
                base.MergeFrom(other);
                return this;
            }

            /// <summary>
            /// Only fields set in other overwrite this builder's values; fields other lacks keep
            /// their current values, and unknown fields are combined.
            /// </summary>
            public override Builder MergeFrom(Package other)
            {
                if (other == Package.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasId)
                {
                    Id = other.Id;
                }
                if (other.HasIsActive)
                {
                    IsActive = other.IsActive;
                }
                if (other.HasExpirationDate)
                {
                    ExpirationDate = other.ExpirationDate;
                }
                this.MergeUnknownFields(other.UnknownFields);
                return this;
            }

            public override Builder MergeFrom(ICodedInputStream input)
            {
                return MergeFrom(input, ExtensionRegistry.Empty);
            }

            /// <summary>
            /// Reads tags until the stream reports no more, or until an end-group tag, which ends a
            /// nested group. Unknown fields are gathered in a builder created only when the first
            /// one appears, starting from the existing UnknownFields. It is stored back on both
            /// exit paths.
            /// </summary>
            public override Builder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
            {
                PrepareBuilder();
                UnknownFieldSet.Builder unknownFields = null;
                uint tag;
                string fieldName;
                while (input.ReadTag(out tag, out fieldName))
                {
                    // Readers that identify fields by name report tag 0 together with the name. A
                    // known name is turned into its tag, for example index 0 gives 24, so the
                    // switch below handles it like binary input; an unknown name is stored as an
                    // unknown field.
                    if (tag == 0 && fieldName != null)
                    {
                        int fieldOrdinal = Array.BinarySearch(_packageFieldNames, fieldName, StringComparer.Ordinal);
                        if (fieldOrdinal >= 0)
                        {
                            tag = _packageFieldTags[fieldOrdinal];
                        }
                        else
                        {
                            if (unknownFields == null)
                            {
                                unknownFields = UnknownFieldSet.CreateBuilder(this.UnknownFields);
                            }
                            ParseUnknownField(input, unknownFields, extensionRegistry, tag, fieldName);
                            continue;
                        }
                    }
                    switch (tag)
                    {
                        case 0:
                        {
                            // Tag 0 without a field name is not a valid field key.
                            throw InvalidProtocolBufferException.InvalidTag();
                        }
                        default:
                        {
                            // An end-group tag ends this message when it is parsed as a group
                            // inside another message. The unknown fields gathered so far must be
                            // saved before returning.
                            if (WireFormat.IsEndGroupTag(tag))
                            {
                                if (unknownFields != null)
                                {
                                    this.UnknownFields = unknownFields.Build();
                                }
                                return this;
                            }
                            // Tags for field numbers not listed below are kept, not dropped, so
                            // that re-serializing preserves them.
                            if (unknownFields == null)
                            {
                                unknownFields = UnknownFieldSet.CreateBuilder(this.UnknownFields);
                            }
                            ParseUnknownField(input, unknownFields, extensionRegistry, tag, fieldName);
                            break;
                        }
                        case 8:
                        {
                            object unknown;
                            // A number that the Id enum does not define, such as 2, is not stored
                            // in id_ and HasId stays unchanged. The raw value is kept as unknown
                            // varint field 1 so that it still round-trips.
                            if (input.ReadEnum(ref result.id_, out unknown))
                            {
                                result.hasId = true;
                            }
                            else if (unknown is int)
                            {
                                if (unknownFields == null)
                                {
                                    unknownFields = UnknownFieldSet.CreateBuilder(this.UnknownFields);
                                }
                                unknownFields.MergeVarintField(1, (ulong)(int)unknown);
                            }
                            break;
                        }
                        case 16:
                        {
                            // The has-flag takes the read's success result; the value itself is
                            // written straight into the result through the ref argument.
                            result.hasIsActive = input.ReadBool(ref result.isActive_);
                            break;
                        }
                        case 24:
                        {
                            result.hasExpirationDate = input.ReadUInt32(ref result.expirationDate_);
                            break;
                        }
                    }
                }

                if (unknownFields != null)
                {
                    this.UnknownFields = unknownFields.Build();
                }
                return this;
            }

            public bool HasId
            {
                get { return result.hasId; }
            }

            public Package.Types.Id Id
            {
                get { return result.Id; }
                set { SetId(value); }
            }

            /// <summary>
            /// Every setter calls PrepareBuilder first, so a Package shared with a caller or with
            /// another builder is never changed in place.
            /// </summary>
            public Builder SetId(Package.Types.Id value)
            {
                PrepareBuilder();
                result.hasId = true;
                result.id_ = value;
                return this;
            }

            /// <summary>
            /// Resets to ELITE, the same value an unset field reads as, and clears the flag so
            /// WriteTo skips field 1.
            /// </summary>
            public Builder ClearId()
            {
                PrepareBuilder();
                result.hasId = false;
                result.id_ = Package.Types.Id.ELITE;
                return this;
            }

            public bool HasIsActive
            {
                get { return result.hasIsActive; }
            }

            public bool IsActive
            {
                get { return result.IsActive; }
                set { SetIsActive(value); }
            }

            public Builder SetIsActive(bool value)
            {
                PrepareBuilder();
                result.hasIsActive = true;
                result.isActive_ = value;
                return this;
            }

            public Builder ClearIsActive()
            {
                PrepareBuilder();
                result.hasIsActive = false;
                result.isActive_ = false;
                return this;
            }

            public bool HasExpirationDate
            {
                get { return result.hasExpirationDate; }
            }

            [CLSCompliant(false)]
            public uint ExpirationDate
            {
                get { return result.ExpirationDate; }
                set { SetExpirationDate(value); }
            }

            /// <summary>
            /// CLSCompliant(false) is required because uint is not a CLS-compliant type in a public
            /// signature.
            /// </summary>
            [CLSCompliant(false)]
            public Builder SetExpirationDate(uint value)
            {
                PrepareBuilder();
                result.hasExpirationDate = true;
                result.expirationDate_ = value;
                return this;
            }

            /// <summary>
            /// After clearing, the field reads as 0 and WriteTo omits field 3.
            /// </summary>
            public Builder ClearExpirationDate()
            {
                PrepareBuilder();
                result.hasExpirationDate = false;
                result.expirationDate_ = 0;
                return this;
            }
        }

        [DebuggerNonUserCode]
        public static class Types
        {
            /// <summary>
            /// These numbers are the wire values read and written under tag 8. Members are not in
            /// numeric order, and numbers outside this set are kept as unknown field 1 during
            /// parsing.
            /// </summary>
            public enum Id
            {
                ELITE = 1,
                DEDICATED = 10,
                TURBO = 11,
                TRIAL = 15,
                ADS = 13,
                VIRTUAL_LOCATION = 12,
                FIVE_EXTRA_DEVICES = 18,
            }
        }
    }
}
