using Foundation.Annotations;

namespace Foundation.Common.Serialization
{
	/// <summary>
	/// Defines the settings for TextFormatter instances.
	/// </summary>
	public sealed class ObjectFormatterHint : IObjectFormatterHint
	{
		/// <summary>
		/// Gets the default ObjectFormatterHint <see cref="ObjectFormatterHint"/> provided by the Foundation Framework.
		/// </summary>
		public static readonly ObjectFormatterHint PlainText = new ObjectFormatterHint(MarkupType.Xml);
		/// <summary>
		/// Gets the default optimal secure (encoded) ObjectFormatterHint <see cref="ObjectFormatterHint"/> provided by the Foundation Framework.
		/// </summary>
		public static readonly ObjectFormatterHint SecureOptimal = new ObjectFormatterHint(MarkupType.Xml, MarkupCompression.Force, true);

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectFormatterHint"/> class with the
		/// specified <see cref="MarkupType"/>.
		/// </summary>
		/// <param name="markupType">The <see cref="MarkupType"/>.</param>
		public ObjectFormatterHint(MarkupType markupType)
		{
			// Compression keeps the enum's default value and Secure stays false.
			this.markupType = markupType;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectFormatterHint"/> class with the
		/// specified <see cref="MarkupType"/> and <see cref="MarkupCompression"/>.
		/// </summary>
		/// <param name="markupType">The <see cref="MarkupType"/>.</param>
		/// <param name="compression">The <see cref="MarkupCompression"/>.</param>
		public ObjectFormatterHint(MarkupType markupType, MarkupCompression compression)
		{
			this.markupType = markupType;
			this.compression = compression;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectFormatterHint"/> class with the
		/// specified <see cref="MarkupType"/>, <see cref="MarkupCompression"/> and protected state.
		/// </summary>
		/// <param name="markupType">The <see cref="MarkupType"/>.</param>
		/// <param name="compression">The <see cref="MarkupCompression"/>.</param>
		/// <param name="secure">The protected state.</param>
		public ObjectFormatterHint(MarkupType markupType, MarkupCompression compression, bool secure)
		{
			this.markupType = markupType;
			this.compression = compression;
			this.secure = secure;
		}

		/// <summary>
		/// Gets the stream format type.
		/// </summary>
		public StreamFormatType StreamFormatType
		{
			get
			{
				// Only output that is neither compressed nor protected stays text. Any other
				// compression mode or the secure flag produces bytes.
				if (Compression == MarkupCompression.Disable && !Secure)
				{
					return StreamFormatType.Utf8String;
				}
				return StreamFormatType.ByteArray;
			}
		}

		/// <summary>
		/// Gets the markup type.
		/// </summary>
		public MarkupType MarkupType
		{
			get
			{
				return markupType;
			}
		}

		/// <summary>
		/// Gets the markup compression.
		/// </summary>
		public MarkupCompression Compression
		{
			get
			{
				return compression;
			}
		}

		/// <summary>
		/// Gets the protection state.
		/// </summary>
		public bool Secure
		{
			get
			{
				return secure;
			}
		}

		internal byte StreamFormatHint
		{
			get
			{
				// Bit 0 holds the protected state. Bit 1 holds whether compression is on, bits 2
				// and up hold the markup type. A secure, compressed hint with markup value 1 packs
				// as 1 | 2 | 4 = 7.
				int format = Secure ? 1 : 0;
				// Every compression mode other than Disable maps to the same bit, so the exact
				// mode cannot be recovered from this byte.
				byte isCompressed = Compression != MarkupCompression.Disable ? (byte)2 : (byte)0;
				// Only markup values 0 to 7 survive a round trip through DecodeMarkupType, since
				// decoding reads just three bits.
				int markupFormat = ((byte)MarkupType) << 2;
				return (byte)(format | isCompressed | markupFormat);
			}
		}

		/// <summary>
		/// Creates an <see cref="ObjectFormatterHint" /> from the settings of the specified source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <returns>The created instance.</returns>
		public static ObjectFormatterHint Create(IObjectFormatterHint source)
		{
			Check.NotNull(source, nameof(source));
			// Only these three settings are copied from the source. The result is always a new
			// instance.
			return new ObjectFormatterHint(source.MarkupType, source.Compression, source.Secure);
		}

		internal static bool IsSecured(byte streamFormatHint)
		{
			// Reads the bit set from Secure in StreamFormatHint.
			return (streamFormatHint & 1) != 0;
		}

		internal static bool IsCompressed(byte streamFormatHint)
		{
			// Reads the bit set when Compression is not Disable.
			return (streamFormatHint & 2) != 0;
		}

		internal static MarkupType DecodeMarkupType(byte streamFormatHint)
		{
			// Bits 5 to 7 are ignored, so 7 decodes as markup value 1.
			return (MarkupType)((streamFormatHint >> 2) & 7);
		}

		private readonly MarkupType markupType;
		private readonly MarkupCompression compression;
		private readonly bool secure;
	}
}
