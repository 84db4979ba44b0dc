/*
 * Defines a protocol buffer message with two nested message fields and two string fields, plus its
 * builder, on the Google.ProtocolBuffers runtime. Each static ParseFrom overload creates a
 * builder, merges bytes, a stream or a coded input into it and calls BuildParsed, while WriteTo
 * and SerializedSize turn a message back into wire form. The builder starts out sharing a
 * read-only message, copies it into a fresh one on its first change, and marks it read-only again
 * when built, so a built message is not altered by later builder calls. IsInitialized holds only
 * when field 1 is present and its own fields are complete.
 */
using System;

namespace Foundation.UnifiedApi.Response
{
    [System.Diagnostics.DebuggerNonUserCode()]
    public sealed class Status : Google.ProtocolBuffers.GeneratedMessage<Status, Status.Builder>
    {
        /// <summary>
        /// Shared empty message, created once in the static constructor; builders start from it and
        /// MergeFrom(Status) treats it by reference as nothing to merge.
        /// </summary>
        private static readonly Status defaultInstance;
        /// <summary>
        /// Looked up with Array.BinarySearch using ordinal comparison, so the entries must stay in
        /// ordinal order; each index pairs with the tag at the same index of statusFieldTags.
        /// </summary>
        private static readonly string[] statusFieldNames;
        /// <summary>
        /// Wire tags, each computed as field number shifted left three bits plus wire type 2
        /// (length-delimited): field 1 gives 10, field 2 gives 18, field 3 gives 26 and field 4
        /// gives 34, so index 2 maps to field 4 and index 3 to field 3.
        /// </summary>
        private static readonly uint[] statusFieldTags;

        /// <summary>
        /// Strings start as "" rather than null, so the Token and ClientCache getters return "" for
        /// an unset field; -1 marks the serialized size as not yet computed.
        /// </summary>
        private Status()
        {
            token_ = "";
            clientCache_ = "";
            memoizedSerializedSize = -1;
        }

        static Status()
        {
            defaultInstance = new Status().MakeReadOnly();
            statusFieldNames = new string[] { "FIELD_NAME_0", "FIELD_NAME_1", "FIELD_NAME_2", "FIELD_NAME_3" };
            statusFieldTags = new uint[] { 10, 18, 34, 26 };
            // Reading the Descriptor of the descriptor holder class runs that class's static
            // initialization before any Status is used.
            _ = global::Foundation.UnifiedApi.Response.Proto.Status.Descriptor;
        }

        public static Status DefaultInstance => defaultInstance;

        public override Status DefaultInstanceForType => DefaultInstance;

        protected override Status ThisMessage => this;

        /// <summary>
        /// Taken from the descriptor holder class, the same object the builder returns from
        /// DescriptorForType.
        /// </summary>
        public static Google.ProtocolBuffers.Descriptors.MessageDescriptor Descriptor => global::Foundation.UnifiedApi.Response.Proto.Status.internal__static_Foundation_UnifiedApi_Response_Status__Descriptor;

        protected override Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<Status, Builder> InternalFieldAccessors =>
            global::Foundation.UnifiedApi.Response.Proto.Status.internal__static_Foundation_UnifiedApi_Response_Status__FieldAccessorTable;

        /// <summary>
        /// Each field has a presence flag next to its value, so a field set to its default value
        /// can still be told apart from one never set.
        /// </summary>
        public const int ResponseStatusFieldNumber = 1;
        private bool hasResponseStatus;
        private ResponseStatus responseStatus_;
        public bool HasResponseStatus => hasResponseStatus;

        /// <summary>
        /// Falls back to the shared default instance, so the getter never returns null even when
        /// the field is absent or was cleared to null.
        /// </summary>
        public ResponseStatus ResponseStatus => responseStatus_ ?? Foundation.UnifiedApi.Response.ResponseStatus.DefaultInstance;

        public const int UserStatusFieldNumber = 2;
        private bool hasUserStatus;
        private UserStatus userStatus_;
        public bool HasUserStatus => hasUserStatus;

        public UserStatus UserStatus => userStatus_ ?? Foundation.UnifiedApi.Response.UserStatus.DefaultInstance;

        public const int TokenFieldNumber = 3;
        private bool hasToken;
        private string token_;
        public bool HasToken => hasToken;
        public string Token => token_;

        public const int ClientCacheFieldNumber = 4;
        private bool hasClientCache;
        private string clientCache_;
        public bool HasClientCache => hasClientCache;

        public string ClientCache => clientCache_;

        /// <summary>
        /// Cache for CalculateSerializedSize; -1 means not yet computed.
        /// </summary>
        private int memoizedSerializedSize;

        public override bool IsInitialized
        {
            get
            {
                // Field 1 is required: a message without it is not initialized, whatever the other
                // fields hold.
                if (!hasResponseStatus) return false;
                if (!ResponseStatus.IsInitialized) return false;
                // Field 2 is optional, so its contents are checked only when it is present.
                if (HasUserStatus)
                {
                    if (!UserStatus.IsInitialized) return false;
                }
                return true;
            }
        }

        public override void WriteTo(Google.ProtocolBuffers.ICodedOutputStream output)
        {
            // Reading SerializedSize computes and stores the size of this message and its nested
            // ones before anything is written.
            int size = SerializedSize;
            string[] field_names = statusFieldNames;
            if (hasResponseStatus)
            {
                // The number given to each write must match the tag table: field 1 uses name index
                // 0 and tag 10, field 2 uses index 1 and tag 18.
                output.WriteMessage(1, field_names[0], ResponseStatus);
            }
            if (hasUserStatus)
            {
                output.WriteMessage(2, field_names[1], UserStatus);
            }
            if (hasToken)
            {
                // Field 3 pairs with name index 3, whose tag in statusFieldTags is 26, and field 4
                // below pairs with index 2 and tag 34, so writing and parsing by name agree.
                output.WriteString(3, field_names[3], Token);
            }
            if (hasClientCache)
            {
                output.WriteString(4, field_names[2], ClientCache);
            }
            // Fields kept from parsing that this message does not define are written back after
            // the known ones, so they survive a parse and re-serialize.
            UnknownFields.WriteTo(output);
        }

        public override int SerializedSize
        {
            get
            {
                int size = memoizedSerializedSize;
                if (size != -1) return size;

                return CalculateSerializedSize();
            }
        }

        /// <summary>
        /// Sums the encoded size of each present field plus the unknown fields and stores it; a
        /// field whose presence flag is false adds nothing even if its value is set.
        /// </summary>
        private int CalculateSerializedSize()
        {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            if (hasResponseStatus)
            {
                // ComputeMessageSize counts the tag, the length prefix and the nested message's
                // own serialized size.
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeMessageSize(1, ResponseStatus);
            }
            if (hasUserStatus)
            {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeMessageSize(2, UserStatus);
            }
            if (hasToken)
            {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(3, Token);
            }
            if (hasClientCache)
            {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(4, ClientCache);
            }
            size += UnknownFields.SerializedSize;
            memoizedSerializedSize = size;
            return size;
        }

        /// <summary>
        /// Every ParseFrom overload follows the same path: a fresh builder, a merge of the input,
        /// then BuildParsed to produce the message.
        /// </summary>
        public static Status ParseFrom(Google.ProtocolBuffers.ByteString data)
        {
            return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static Status ParseFrom(Google.ProtocolBuffers.ByteString data, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static Status ParseFrom(byte[] data)
        {
            return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static Status ParseFrom(byte[] data, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static Status ParseFrom(System.IO.Stream input)
        {
            return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static Status ParseFrom(System.IO.Stream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// The delimited forms read a length prefix first, so several messages can be read one
        /// after another from the same stream.
        /// </summary>
        public static Status ParseDelimitedFrom(System.IO.Stream input)
        {
            return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static Status ParseDelimitedFrom(System.IO.Stream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }

        public static Status ParseFrom(Google.ProtocolBuffers.ICodedInputStream input)
        {
            return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static Status ParseFrom(Google.ProtocolBuffers.ICodedInputStream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }

        /// <summary>
        /// Returns the same instance unchanged; whether a message may still be changed is tracked
        /// by the builder's resultIsReadOnly flag.
        /// </summary>
        private Status MakeReadOnly()
        {
            return this;
        }

        public static Builder CreateBuilder() => new Builder();
        /// <summary>
        /// The new builder shares this message until its first change, when PrepareBuilder copies
        /// it.
        /// </summary>
        public override Builder ToBuilder() => CreateBuilder(this);
        public override Builder CreateBuilderForType() => new Builder();
        public static Builder CreateBuilder(Status prototype) =>
            new Builder(prototype);

        [System.Diagnostics.DebuggerNonUserCode()]
        public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilder<Status, Builder>
        {
            /// <summary>
            /// True while result may be shared with others (the default instance, a prototype or an
            /// already built message) and so must not be changed in place.
            /// </summary>
            private bool resultIsReadOnly;
            private Status result;

            protected override Builder ThisBuilder => this;

            public Builder()
            {
                result = defaultInstance;
                resultIsReadOnly = true;
            }
            internal Builder(Status cloneFrom)
            {
                result = cloneFrom;
                resultIsReadOnly = true;
            }

            /// <summary>
            /// Copy-on-write step that every change goes through: if result is shared, a new Status
            /// is made and the old fields are merged into it. For the default instance the merge
            /// returns at once, leaving an empty mutable message.
            /// </summary>
            private Status PrepareBuilder()
            {
                if (resultIsReadOnly)
                {
                    Status original = result;
                    result = new Status();
                    resultIsReadOnly = false;
                    MergeFrom(original);
                }
                return result;
            }

            /// <summary>
            /// Checks result directly, without copying, since only reads are done.
            /// </summary>
            public override bool IsInitialized => result.IsInitialized;

            /// <summary>
            /// Going through PrepareBuilder means that the base class, when it asks for the message
            /// being built, always gets a private copy it may change.
            /// </summary>
            protected override Status MessageBeingBuilt => PrepareBuilder();

            /// <summary>
            /// Points back at the shared default instance instead of clearing fields, so no copy is
            /// made until the next change.
            /// </summary>
            public override Builder Clear()
            {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
            }

            /// <summary>
            /// A read-only result can be shared by both builders; a mutable one is copied by
            /// merging, so later changes to either builder do not reach the other.
            /// </summary>
            public override Builder Clone()
            {
                if (resultIsReadOnly)
                {
                    return new Builder(result);
                }
                else
                {
                    return new Builder().MergeFrom(result);
                }
            }

            public override Google.ProtocolBuffers.Descriptors.MessageDescriptor DescriptorForType => global::Foundation.UnifiedApi.Response.Status.Descriptor;

            public override Status DefaultInstanceForType => global::Foundation.UnifiedApi.Response.Status.DefaultInstance;

            /// <summary>
            /// Marking result read-only hands it out as the built message; any later change to this
            /// builder goes through PrepareBuilder and works on a new copy.
            /// </summary>
            public override Status BuildPartial()
            {
                if (resultIsReadOnly)
                {
                    return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
            }

            public override Builder MergeFrom(Google.ProtocolBuffers.IMessage other)
            {
                // A message of another type falls through to the base class's generic merge.
                if (other is Status) { return MergeFrom((Status)other); }
                base.MergeFrom(other);
                return this;
            }

            public override Builder MergeFrom(Status other)
            {
                // Reference check: merging the empty default instance changes nothing and skips
                // the copy in PrepareBuilder.
                if (other == global::Foundation.UnifiedApi.Response.Status.DefaultInstance) return this;
                PrepareBuilder();
                // Nested messages are merged field by field, while the string fields below are
                // replaced by the other message's values.
                if (other.HasResponseStatus)
                {
                    MergeResponseStatus(other.ResponseStatus);
                }
                if (other.HasUserStatus)
                {
                    MergeUserStatus(other.UserStatus);
                }
                if (other.HasToken)
                {
                    Token = other.Token;
                }
                if (other.HasClientCache)
                {
                    ClientCache = other.ClientCache;
                }
                this.MergeUnknownFields(other.UnknownFields);
                return this;
            }

            public override Builder MergeFrom(Google.ProtocolBuffers.ICodedInputStream input)
            {
                return MergeFrom(input, Google.ProtocolBuffers.ExtensionRegistry.Empty);
            }

            /// <summary>
            /// Reads tags until the input ends, sets known fields on result, and collects every
            /// other field into an unknown-field builder that is created lazily from the current
            /// unknown fields.
            /// </summary>
            public override Builder MergeFrom(Google.ProtocolBuffers.ICodedInputStream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
            {
                PrepareBuilder();
                Google.ProtocolBuffers.UnknownFieldSet.Builder unknownFields = null;
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name))
                {
                    // A tag of 0 with a field name comes from input that names its fields; the
                    // name is mapped through the sorted name table to its wire tag, and an
                    // unmatched name goes to the unknown fields.
                    if (tag == 0 && field_name != null)
                    {
                        int field_ordinal = System.Array.BinarySearch(statusFieldNames, field_name, System.StringComparer.Ordinal);
                        if (field_ordinal >= 0)
                            tag = statusFieldTags[field_ordinal];
                        else
                        {
                            if (unknownFields == null)
                            {
                                unknownFields = Google.ProtocolBuffers.UnknownFieldSet.CreateBuilder(this.UnknownFields);
                            }
                            ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
                            continue;
                        }
                    }
                    switch (tag)
                    {
                        case 0:
                            {
                                // Tag 0 is not a valid field tag on the wire, so the input is
                                // rejected.
                                throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
                            }
                        default:
                            {
                                // An end-group tag ends this message when it is read as a group
                                // inside another one; any unknown fields gathered so far are kept
                                // before returning.
                                if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag))
                                {
                                    if (unknownFields != null)
                                    {
                                        this.UnknownFields = unknownFields.Build();
                                    }
                                    return this;
                                }
                                if (unknownFields == null)
                                {
                                    unknownFields = Google.ProtocolBuffers.UnknownFieldSet.CreateBuilder(this.UnknownFields);
                                }
                                ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
                                break;
                            }
                        case 10:
                            {
                                // When field 1 was already set, its old value is merged with the
                                // incoming one, so repeated occurrences of the field combine
                                // instead of the last one winning.
                                global::Foundation.UnifiedApi.Response.ResponseStatus.Builder subBuilder = global::Foundation.UnifiedApi.Response.ResponseStatus.CreateBuilder();
                                if (result.hasResponseStatus)
                                {
                                    subBuilder.MergeFrom(ResponseStatus);
                                }
                                input.ReadMessage(subBuilder, extensionRegistry);
                                // Going through the setter sets the presence flag as well as the
                                // value.
                                ResponseStatus = subBuilder.BuildPartial();
                                break;
                            }
                        case 18:
                            {
                                global::Foundation.UnifiedApi.Response.UserStatus.Builder subBuilder = global::Foundation.UnifiedApi.Response.UserStatus.CreateBuilder();
                                if (result.hasUserStatus)
                                {
                                    subBuilder.MergeFrom(UserStatus);
                                }
                                input.ReadMessage(subBuilder, extensionRegistry);
                                UserStatus = subBuilder.BuildPartial();
                                break;
                            }
                        case 26:
                            {
                                // ReadString fills the field through the ref argument and returns
                                // whether a value was read, which becomes the presence flag.
                                result.hasToken = input.ReadString(ref result.token_);
                                break;
                            }
                        case 34:
                            {
                                result.hasClientCache = input.ReadString(ref result.clientCache_);
                                break;
                            }
                    }
                }

                // Unknown fields are stored only if any were found, so the existing set is left as
                // it is otherwise.
                if (unknownFields != null)
                {
                    this.UnknownFields = unknownFields.Build();
                }
                return this;
            }


            public bool HasResponseStatus => result.hasResponseStatus;

            public ResponseStatus ResponseStatus
            {
                get => result.ResponseStatus;
                set => SetResponseStatus(value);
            }

            /// <summary>
            /// Null is rejected, so a present field always holds a message; absence is shown only
            /// by the flag.
            /// </summary>
            public Builder SetResponseStatus(ResponseStatus value)
            {
                Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasResponseStatus = true;
                result.responseStatus_ = value;
                return this;
            }

            /// <summary>
            /// The nested builder is built on the spot, so later changes to that builder do not
            /// reach this message.
            /// </summary>
            public Builder SetResponseStatus(ResponseStatus.Builder builderForValue)
            {
                Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasResponseStatus = true;
                result.responseStatus_ = builderForValue.Build();
                return this;
            }

            /// <summary>
            /// Merges into the existing value only when one is set and it is not the shared default
            /// instance; otherwise the incoming message is stored as it is. Either way the field
            /// ends up present.
            /// </summary>
            public Builder MergeResponseStatus(ResponseStatus value)
            {
                Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                if (result.hasResponseStatus &&
                    result.responseStatus_ != global::Foundation.UnifiedApi.Response.ResponseStatus.DefaultInstance)
                {
                    result.responseStatus_ =
                        global::Foundation.UnifiedApi.Response.ResponseStatus.CreateBuilder(result.responseStatus_).MergeFrom(value).BuildPartial();
                }
                else
                {
                    result.responseStatus_ = value;
                }
                result.hasResponseStatus = true;
                return this;
            }

            /// <summary>
            /// Null is stored, which the ResponseStatus getter turns back into the default
            /// instance.
            /// </summary>
            public Builder ClearResponseStatus()
            {
                PrepareBuilder();
                result.hasResponseStatus = false;
                result.responseStatus_ = null;
                return this;
            }

            public bool HasUserStatus => result.hasUserStatus;

            public UserStatus UserStatus
            {
                get => result.UserStatus;
                set => SetUserStatus(value);
            }

            public Builder SetUserStatus(UserStatus value)
            {
                Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasUserStatus = true;
                result.userStatus_ = value;
                return this;
            }

            public Builder SetUserStatus(UserStatus.Builder builderForValue)
            {
                Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasUserStatus = true;
                result.userStatus_ = builderForValue.Build();
                return this;
            }

            /// <summary>
            /// Follows the same rule as MergeResponseStatus: merge into a set, non-default value,
            /// otherwise store the incoming message.
            /// </summary>
            public Builder MergeUserStatus(UserStatus value)
            {
                Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                if (result.hasUserStatus &&
                    result.userStatus_ != global::Foundation.UnifiedApi.Response.UserStatus.DefaultInstance)
                {
                    result.userStatus_ =
                        global::Foundation.UnifiedApi.Response.UserStatus.CreateBuilder(result.userStatus_).MergeFrom(value).BuildPartial();
                }
                else
                {
                    result.userStatus_ = value;
                }
                result.hasUserStatus = true;
                return this;
            }

            public Builder ClearUserStatus()
            {
                PrepareBuilder();
                result.hasUserStatus = false;
                result.userStatus_ = null;
                return this;
            }
            public bool HasToken => result.HasToken;

            public string Token
            {
                get => result.Token;
                set => SetToken(value);
            }

            public Builder SetToken(string value)
            {
                Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasToken = true;
                result.token_ = value;
                return this;
            }

            /// <summary>
            /// Resets to "", the same value the constructor uses, so an unset field reads the same
            /// whether it was cleared or never set.
            /// </summary>
            public Builder ClearToken()
            {
                PrepareBuilder();
                result.hasToken = false;
                result.token_ = "";
                return this;
            }

            public bool HasClientCache => result.HasClientCache;

            public string ClientCache
            {
                get => result.ClientCache;
                set => SetClientCache(value);
            }

            public Builder SetClientCache(string value)
            {
                Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasClientCache = true;
                result.clientCache_ = value;
                return this;
            }

            /// <summary>
            /// As with ClearToken, the value goes back to "" and the presence flag is dropped, so
            /// field 4 is left out of WriteTo and the size.
            /// </summary>
            public Builder ClearClientCache()
            {
                PrepareBuilder();
                result.hasClientCache = false;
                result.clientCache_ = "";
                return this;
            }
        }
    }
}
