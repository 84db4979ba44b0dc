/*
 * Defines an immutable protocol-buffer message with three fields: a nested DeviceInfo message and
 * two strings. It also defines the mutable Builder that produces it. A Builder fills the message
 * through setters, or by parsing wire data in its stream MergeFrom, and BuildPartial freezes it;
 * the static ParseFrom overloads are shortcuts along that same path. The Builder shares a message
 * read-only until the first edit, when PrepareBuilder copies it, so a message already handed out
 * is not changed by later builder edits. Serialization writes only fields whose has-flag is set
 * and caches the computed size in the message.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

// ReSharper disable ArrangeThisQualifier
// ReSharper disable InconsistentNaming

namespace Foundation.UnifiedApi.Request {
	/// <summary>
	/// Instances are created only by the private constructor, by the static initializer and by
	/// PushToken.Builder, which writes the private fields directly.
	/// </summary>
	[DebuggerNonUserCode]
	public sealed class PushToken : global::Google.ProtocolBuffers.GeneratedMessage<global::Foundation.UnifiedApi.Request.PushToken, global::Foundation.UnifiedApi.Request.PushToken.Builder> {
		/// <summary>
		/// Shared empty message; Builder starts from it, Clear returns to it, and
		/// MergeFrom(PushToken) skips it by reference comparison.
		/// </summary>
		private static readonly global::Foundation.UnifiedApi.Request.PushToken defaultInstance;
		/// <summary>
		/// Parallel to fieldTags by index. The parsing loop binary-searches it, so it must stay in
		/// ordinal sort order.
		/// </summary>
		private static readonly string[] fieldNames;
		/// <summary>
		/// Wire tags for fields 1 to 3, each computed as (field number &lt;&lt; 3) | 2, the
		/// length-delimited wire type: 1*8+2=10, 2*8+2=18, 3*8+2=26.
		/// </summary>
		private static readonly uint[] fieldTags;
		public const int DeviceInfoFieldNumber = 1;
		/// <summary>
		/// Each field has a has-flag separate from its value, so an explicitly set empty string can
		/// be told apart from an absent field.
		/// </summary>
		private bool hasDeviceInfo;
		private global::Foundation.UnifiedApi.Request.DeviceInfo deviceInfo_;
		public const int TokenFieldNumber = 2;
		private bool hasToken;
		private string token_;
		public const int TzNameFieldNumber = 3;
		private bool hasTzName;
		private string tzName_;
		/// <summary>
		/// Cached byte size; -1 means not yet computed.
		/// </summary>
		private int memoizedSerializedSize;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private PushToken() {
			GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG();
			// Strings start as empty rather than null, so the Token and TzName getters never
			// return null for an unset field.
			token_ = "";
			tzName_ = "";
			memoizedSerializedSize = -1;
		}

		public static PushToken DefaultInstance {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return PushToken.defaultInstance;
			}
		}

		public override PushToken DefaultInstanceForType {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return DefaultInstance;
			}
		}

		protected override PushToken ThisMessage {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return this;
			}
		}

		public static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor Descriptor {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return global::Foundation.UnifiedApi.Request.Proto.PushToken.HGEDMEOKJLJOGNNFICDDMDPGPJAAAIPJBOGF; }
		}

		protected override global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.PushToken, global::Foundation.UnifiedApi.Request.PushToken.Builder> InternalFieldAccessors {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return global::Foundation.UnifiedApi.Request.Proto.PushToken.BKNMDIHELBMGMIGPNBJHLNCNANHODMHCHOEP; }
		}

		public bool HasDeviceInfo {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return hasDeviceInfo; }
		}

		/// <summary>
		/// When no DeviceInfo was set the field is null, and the getter substitutes
		/// DeviceInfo.DefaultInstance, so callers and IsInitialized can read it without a null
		/// check.
		/// </summary>
		public global::Foundation.UnifiedApi.Request.DeviceInfo DeviceInfo {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return deviceInfo_ ?? global::Foundation.UnifiedApi.Request.DeviceInfo.DefaultInstance; }
		}

		public bool HasToken {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return hasToken; }
		}

		public string Token {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return token_; }
		}

		public bool HasTzName {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return hasTzName; }
		}

		public string TzName {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return tzName_; }
		}

		/// <summary>
		/// All three fields are required, and the nested DeviceInfo must itself be initialized. For
		/// example, a message with DeviceInfo and Token set but no TzName returns false.
		/// </summary>
		public override bool IsInitialized {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				if (!hasDeviceInfo) {
					return false;
				}
				if (!hasToken) {
					return false;
				}
				if (!hasTzName) {
					return false;
				}
				if (!DeviceInfo.IsInitialized) {
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Fills the size cache first, then writes the set fields in field-number order, followed
		/// by any unknown fields kept from parsing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WriteTo(global::Google.ProtocolBuffers.ICodedOutputStream output) {
			CalcSerializedSize();
			string[] names = PushToken.fieldNames;
			// Passes the field name along with the number for output streams that use names;
			// names[0..2] line up with field numbers 1..3.
			if (hasDeviceInfo) { output.WriteMessage(1, names[0], DeviceInfo); }
			if (hasToken) { output.WriteString(2, names[1], Token); }
			if (hasTzName) { output.WriteString(3, names[2], TzName); }
			UnknownFields.WriteTo(output);
		}

		/// <summary>
		/// Returns the cached size when present; otherwise CalcSerializedSize computes and stores
		/// it.
		/// </summary>
		public override int SerializedSize {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				int size = memoizedSerializedSize;
				if (size != -1) {
					return size;
				}
				return CalcSerializedSize();
			}
		}

		/// <summary>
		/// Sums the encoded size of each set field plus the unknown fields. The result is stored,
		/// so later calls and WriteTo do not recompute it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int CalcSerializedSize() {
			int size = memoizedSerializedSize;
			if (size != -1) {
				return size;
			}

			size = 0;
			if (hasDeviceInfo) { size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeMessageSize(1, DeviceInfo); }
			if (hasToken) { size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(2, Token); }
			if (hasTzName) { size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(3, TzName); }
			size += UnknownFields.SerializedSize;
			memoizedSerializedSize = size;
			return size;
		}

		/// <summary>
		/// Each ParseFrom overload creates a fresh Builder, merges the input into it and returns
		/// BuildParsed's result, so the overloads differ only in input source and extension
		/// registry.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken ParseFrom(global::Google.ProtocolBuffers.ByteString data) {
			return CreateBuilder().MergeFrom(data).BuildParsed();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken ParseFrom(global::Google.ProtocolBuffers.ByteString data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
			return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken ParseFrom(byte[] data) {
			return CreateBuilder().MergeFrom(data).BuildParsed();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken ParseFrom(byte[] data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
			return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken ParseFrom(global::System.IO.Stream input) {
			return CreateBuilder().MergeFrom(input).BuildParsed();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken ParseFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
			return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
		}

		/// <summary>
		/// Delimited variants read a length prefix before the message, which lets several messages
		/// follow one another in a single stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken ParseDelimitedFrom(global::System.IO.Stream input) {
			return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken ParseDelimitedFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
			return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken ParseFrom(global::Google.ProtocolBuffers.ICodedInputStream input) {
			return CreateBuilder().MergeFrom(input).BuildParsed();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken ParseFrom(global::Google.ProtocolBuffers.ICodedInputStream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
			return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
		}

		/// <summary>
		/// Returns the same instance. Read-only status lives in the Builder's resultIsReadOnly
		/// flag, not in the message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private global::Foundation.UnifiedApi.Request.PushToken MakeReadOnly() {
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken.Builder CreateBuilder() {
			return new PushToken.Builder();
		}

		/// <summary>
		/// The new builder shares this message until its first edit, when PrepareBuilder copies it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override global::Foundation.UnifiedApi.Request.PushToken.Builder ToBuilder() {
			return CreateBuilder(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override global::Foundation.UnifiedApi.Request.PushToken.Builder CreateBuilderForType() {
			return new PushToken.Builder();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::Foundation.UnifiedApi.Request.PushToken.Builder CreateBuilder(global::Foundation.UnifiedApi.Request.PushToken prototype) {
			return new PushToken.Builder(prototype);
		}

		/// <summary>
		/// Static state is set up in order: defaultInstance first, because Builder() reads
		/// DefaultInstance, then the name and tag tables the parser uses.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static PushToken() {
			GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG();
			defaultInstance = new PushToken().MakeReadOnly();
			// Index i of fieldNames pairs with index i of fieldTags. The parser maps a found name
			// to its tag through this pairing.
			fieldNames = new string[]{global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(17334), global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(1122), global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(17548) };
			fieldTags = new uint[] { 10, 18, 26 };
			// Reading the descriptor runs the static initialization of the class that holds it;
			// the value itself is discarded.
			object _ = global::Foundation.UnifiedApi.Request.Proto.PushToken.Descriptor;
		}

		/// <summary>
		/// Mutable builder that wraps one PushToken in result and copies it on the first change
		/// whenever result is shared (resultIsReadOnly true).
		/// </summary>
		[DebuggerNonUserCode]
		public sealed class Builder : global::Google.ProtocolBuffers.GeneratedBuilder<global::Foundation.UnifiedApi.Request.PushToken, global::Foundation.UnifiedApi.Request.PushToken.Builder> {
			/// <summary>
			/// True while result may be seen outside this builder (the default instance, a cloned
			/// prototype, or a message already returned by BuildPartial), so it must not be mutated
			/// in place.
			/// </summary>
			private bool resultIsReadOnly;
			private global::Foundation.UnifiedApi.Request.PushToken result;

			protected override global::Foundation.UnifiedApi.Request.PushToken.Builder ThisBuilder {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get {
					return this;
				}
			}

			/// <summary>
			/// Starts by sharing the default instance; no copy is made until a setter or merge
			/// calls PrepareBuilder.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Builder() {
				GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG();
				result = global::Foundation.UnifiedApi.Request.PushToken.DefaultInstance;
				resultIsReadOnly = true;
			}

			/// <summary>
			/// Shares the given message rather than copying it; the copy is deferred to
			/// PrepareBuilder.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Builder(global::Foundation.UnifiedApi.Request.PushToken cloneFrom) {
				GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG();
				result = cloneFrom;
				resultIsReadOnly = true;
			}

			/// <summary>
			/// Copy-on-write step run before every mutation. It returns result, now private to this
			/// builder.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private global::Foundation.UnifiedApi.Request.PushToken PrepareBuilder() {
				if (resultIsReadOnly) {
					global::Foundation.UnifiedApi.Request.PushToken original = result;
					result = new global::Foundation.UnifiedApi.Request.PushToken();
					// The flag is cleared before MergeFrom(original) because that merge calls
					// PrepareBuilder again. With the flag already false, the inner call returns at
					// once instead of recursing. Merging the default instance returns early and
					// leaves the fresh message empty.
					resultIsReadOnly = false;
					MergeFrom(original);
				}
				return result;
			}

			public override bool IsInitialized {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get {
					return result.IsInitialized;
				}
			}

			protected override global::Foundation.UnifiedApi.Request.PushToken MessageBeingBuilt {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return PrepareBuilder(); }
			}

			/// <summary>
			/// Drops the current message instead of resetting its fields, so a message already
			/// built from this builder is unaffected.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override global::Foundation.UnifiedApi.Request.PushToken.Builder Clear() {
				result = global::Foundation.UnifiedApi.Request.PushToken.DefaultInstance;
				resultIsReadOnly = true;
				return this;
			}

			/// <summary>
			/// A shared result can simply be shared again by the clone. A private result is copied
			/// field by field through MergeFrom, so the two builders do not mutate one object.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override global::Foundation.UnifiedApi.Request.PushToken.Builder Clone() {
				if (resultIsReadOnly) {
					return new global::Foundation.UnifiedApi.Request.PushToken.Builder(result);
				} else {
					return new global::Foundation.UnifiedApi.Request.PushToken.Builder().MergeFrom(result);
				}
			}

			public override global::Google.ProtocolBuffers.Descriptors.MessageDescriptor DescriptorForType {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return global::Foundation.UnifiedApi.Request.PushToken.Descriptor; }
			}

			public override global::Foundation.UnifiedApi.Request.PushToken DefaultInstanceForType {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return global::Foundation.UnifiedApi.Request.PushToken.DefaultInstance; }
			}

			/// <summary>
			/// Freezes result by marking it shared and returns it without checking IsInitialized. A
			/// later edit on this builder copies first, leaving the returned message unchanged.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override global::Foundation.UnifiedApi.Request.PushToken BuildPartial() {
				if (resultIsReadOnly) {
					return result;
				}
				resultIsReadOnly = true;
				return result.MakeReadOnly();
			}

			/// <summary>
			/// Messages of this exact type take the typed merge below; any other IMessage goes to
			/// the base class's general merge.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override global::Foundation.UnifiedApi.Request.PushToken.Builder MergeFrom(global::Google.ProtocolBuffers.IMessage other) {
				if (other is global::Foundation.UnifiedApi.Request.PushToken) {
					return MergeFrom((global::Foundation.UnifiedApi.Request.PushToken)other);
				}
				base.MergeFrom(other);
				return this;
			}

			/// <summary>
			/// Set scalar fields in other overwrite this builder's values, a set DeviceInfo is
			/// merged into the existing one, and unset fields in other leave current values in
			/// place.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override global::Foundation.UnifiedApi.Request.PushToken.Builder MergeFrom(global::Foundation.UnifiedApi.Request.PushToken other) {
				if (other == global::Foundation.UnifiedApi.Request.PushToken.DefaultInstance) {
					return this;
				}
				PrepareBuilder();
				if (other.HasDeviceInfo) { MergeDeviceInfo(other.DeviceInfo); }
				if (other.HasToken) { Token = other.Token; }
				if (other.HasTzName) { TzName = other.TzName; }
				// Unknown fields from other are combined with this builder's unknown fields.
				this.MergeUnknownFields(other.UnknownFields);
				return this;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override global::Foundation.UnifiedApi.Request.PushToken.Builder MergeFrom(global::Google.ProtocolBuffers.ICodedInputStream input) {
				return MergeFrom(input, global::Google.ProtocolBuffers.ExtensionRegistry.Empty);
			}

			/// <summary>
			/// Reads tag/value pairs until the input ends or an end-group tag appears. Known tags
			/// fill result directly; every other tag is kept as an unknown field.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override global::Foundation.UnifiedApi.Request.PushToken.Builder MergeFrom(global::Google.ProtocolBuffers.ICodedInputStream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
				PrepareBuilder();
				// Created lazily from the current unknown fields on the first unknown tag, and
				// written back to UnknownFields only on exit.
				global::Google.ProtocolBuffers.UnknownFieldSet.Builder unknownItems = null;
				uint tag;
				string fieldName;
				while (input.ReadTag(out tag, out fieldName)) {
					// A zero tag with a name comes from input that identifies fields by name. The
					// name is turned into the matching wire tag so the switch below can handle it;
					// unknown names are stored as unknown fields.
					if (tag == 0 && fieldName != null) {
						int fieldOrdinal = global::System.Array.BinarySearch(PushToken.fieldNames, fieldName, global::System.StringComparer.Ordinal);
						if (fieldOrdinal >= 0) {
							tag = PushToken.fieldTags[fieldOrdinal];
						} else {
							if (unknownItems == null) {
								unknownItems = global::Google.ProtocolBuffers.UnknownFieldSet.CreateBuilder(this.UnknownFields);
							}
							ParseUnknownField(input, unknownItems, extensionRegistry, tag, fieldName);
							continue;
						}
					}
					// A zero tag with no name cannot be mapped to any field and is rejected as
					// invalid.
					switch (tag) {
						case 0: {
							throw global::Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
						}

						default: {
							// An end-group tag ends this message when it is nested as a group.
							// Pending unknown fields are saved before returning, just as they are
							// at end of input.
							if (global::Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) {
								if (unknownItems != null) {
									this.UnknownFields = unknownItems.Build();
								}
								return this;
							}
							if (unknownItems == null) {
								unknownItems = global::Google.ProtocolBuffers.UnknownFieldSet.CreateBuilder(this.UnknownFields);
							}
							ParseUnknownField(input, unknownItems, extensionRegistry, tag, fieldName);
							break;
						}

						// If DeviceInfo already has a value, the incoming bytes are merged into it
						// rather than replacing it. Two occurrences of field 1 in the input
						// therefore combine into one DeviceInfo.
						case 10: {
							global::Foundation.UnifiedApi.Request.DeviceInfo.Builder subBuilder = global::Foundation.UnifiedApi.Request.DeviceInfo.CreateBuilder();
							if (result.hasDeviceInfo) {
								subBuilder.MergeFrom(DeviceInfo);
							}
							input.ReadMessage(subBuilder, extensionRegistry);
							DeviceInfo = subBuilder.BuildPartial();
							break;
						}

						case 18: {
							// ReadString writes straight into result's field, and its return value
							// becomes the has-flag. A repeated field 2 keeps the last value read.
							result.hasToken = input.ReadString(ref result.token_);
							break;
						}

						case 26: {
							result.hasTzName = input.ReadString(ref result.tzName_);
							break;
						}
					}
				}

				// Reached at end of input; keeps any unknown fields collected during the loop.
				if (unknownItems != null) {
					this.UnknownFields = unknownItems.Build();
				}
				return this;
			}

			public bool HasDeviceInfo {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return result.hasDeviceInfo; }
			}

			public global::Foundation.UnifiedApi.Request.DeviceInfo DeviceInfo {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return result.DeviceInfo; }
				[MethodImpl(MethodImplOptions.NoInlining)]
				set { SetDeviceInfo(value); }
			}

			/// <summary>
			/// Replaces any existing DeviceInfo outright; use MergeDeviceInfo to combine values
			/// instead.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public global::Foundation.UnifiedApi.Request.PushToken.Builder SetDeviceInfo(global::Foundation.UnifiedApi.Request.DeviceInfo value) {
				// Null is rejected before PrepareBuilder, so a failed call leaves the builder and
				// its shared result untouched.
				global::Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(35972));
				PrepareBuilder();
				result.hasDeviceInfo = true;
				result.deviceInfo_ = value;
				return this;
			}

			/// <summary>
			/// Builds the given builder at call time; later changes to that builder do not reach
			/// this message.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public global::Foundation.UnifiedApi.Request.PushToken.Builder SetDeviceInfo(global::Foundation.UnifiedApi.Request.DeviceInfo.Builder builderForValue) {
				global::Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(builderForValue, global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(35986));
				PrepareBuilder();
				result.hasDeviceInfo = true;
				result.deviceInfo_ = builderForValue.Build();
				return this;
			}

			/// <summary>
			/// Combines value into the current DeviceInfo when one is set and is not the default
			/// instance; otherwise value is stored as-is. Either way the field is then marked
			/// present.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public global::Foundation.UnifiedApi.Request.PushToken.Builder MergeDeviceInfo(global::Foundation.UnifiedApi.Request.DeviceInfo value) {
				global::Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(35972));
				PrepareBuilder();
				if (result.hasDeviceInfo && result.deviceInfo_ != global::Foundation.UnifiedApi.Request.DeviceInfo.DefaultInstance) {
					result.deviceInfo_ = global::Foundation.UnifiedApi.Request.DeviceInfo.CreateBuilder(result.deviceInfo_).MergeFrom(value).BuildPartial();
				} else {
					result.deviceInfo_ = value;
				}

				result.hasDeviceInfo = true;
				return this;
			}

			/// <summary>
			/// Setting the field to null makes the DeviceInfo getter fall back to
			/// DeviceInfo.DefaultInstance.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public global::Foundation.UnifiedApi.Request.PushToken.Builder ClearDeviceInfo() {
				PrepareBuilder();
				result.hasDeviceInfo = false;
				result.deviceInfo_ = null;
				return this;
			}

			public bool HasToken {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return result.hasToken; }
			}

			public string Token {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return result.Token; }
				[MethodImpl(MethodImplOptions.NoInlining)]
				set { SetToken(value); }
			}

			/// <summary>
			/// Null is refused; an empty string is accepted and marks the field present.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public global::Foundation.UnifiedApi.Request.PushToken.Builder SetToken(string value) {
				global::Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(35972));
				PrepareBuilder();
				result.hasToken = true;
				result.token_ = value;
				return this;
			}

			/// <summary>
			/// Resets to the same empty string the constructor uses, so an unset field reads the
			/// same whether it was never set or cleared.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public global::Foundation.UnifiedApi.Request.PushToken.Builder ClearToken() {
				PrepareBuilder();
				result.hasToken = false;
				result.token_ = "";
				return this;
			}

			public bool HasTzName {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return result.hasTzName; }
			}

			public string TzName {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return result.TzName; }
				[MethodImpl(MethodImplOptions.NoInlining)]
				set { SetTzName(value); }
			}

			/// <summary>
			/// Same rules as SetToken: null throws before any copy is made, and an empty string
			/// still counts as set.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public global::Foundation.UnifiedApi.Request.PushToken.Builder SetTzName(string value) {
				global::Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(35972));
				PrepareBuilder();
				result.hasTzName = true;
				result.tzName_ = value;
				return this;
			}

			/// <summary>
			/// Clears the flag, so the field is left out of WriteTo and makes IsInitialized false.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public global::Foundation.UnifiedApi.Request.PushToken.Builder ClearTzName() {
				PrepareBuilder();
				result.hasTzName = false;
				result.tzName_ = "";
				return this;
			}
		}
	}
}
