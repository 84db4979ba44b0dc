/*
 * Encrypts each request body with AES (CBC, PKCS7) and decrypts the response with the same key and
 * IV. Both live in one RijndaelManaged object that the filter owns until Dispose. The constructor
 * derives a per-instance byte block. As hex, that block becomes the resource path prefix, and
 * through an MD5 digest it also yields the IV, so one request's path and cipher stay paired.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Foundation.Common;
using Foundation.Common.IO;
using Foundation.Common.Security;
using Google.Protobuf;

namespace Foundation.UnifiedApi.Rpc
{
	internal sealed class AesRequestContentFilter : RequestContentFilter
	{
		private readonly RijndaelManaged requestResourceAesKey_;
		private readonly string resource64_;

		public AesRequestContentFilter(IRequestMessage request)
			: base(request)
		{
			var key = Convert.FromBase64String("AesKeyPlaceholderAesKeyPlaceholderAesKeyPla=");
			var aes = new RijndaelManaged
			{
				Key = key,
				Mode = CipherMode.CBC,
				Padding = PaddingMode.PKCS7
			};

			try {
				using(var derive = CreateDerivedKey(Request)) {					
					// BlockSize keeps its 128-bit default, so 16 bytes are taken and turned into a
					// 32-character hex string.
					var input = derive.GetBytes(aes.BlockSize / 8);
					resource64_ = BytesToString(input);
					using(var md5 = MD5.Create()) {
						var vector = BytesToString(md5.ComputeHash(Encoding.ASCII.GetBytes(resource64_))).ToLowerInvariant();
						// The MD5 digest is 16 bytes, or 32 hex characters. Substring(5, 16) keeps
						// characters 5 to 20, and their 16 ASCII bytes exactly fill the IV.
						var iv = Encoding.ASCII.GetBytes(vector.Substring(5, aes.BlockSize / 8));
						aes.IV = iv;
					}
				}
			}
			catch {
				// The cipher is not yet in the field, so Dispose would never reach it; it is
				// released here before the exception is rethrown.
				aes.Dispose();
				throw;
			}

			requestResourceAesKey_ = aes;
		}

		public override Uri Resource 
		{ 
			get 
			{
				var uri = String.Format(CultureInfo.InvariantCulture, "{0}/{1}", resource64_, Request.Resource);
				return new Uri(uri, UriKind.Relative);
			}
		}

		private static string BytesToString(byte[] data) 
		{
			return BitConverter.ToString(data).Replace("-", String.Empty);
		}

		private static DeriveBytes CreateDerivedKey(IRequestMessage request)
		{
			var deviceInfo = request.DeviceInfo;
			var cipherKey = deviceInfo.Hash + deviceInfo.Token;

			// Current ticks XOR the request's hash code give an 8-byte salt that differs between
			// calls.
			var salt = BitConverter.GetBytes(DateTime.UtcNow.Ticks ^ (long) request.GetHashCode());
			return ObjectProtector.CreateDeriveBytes(cipherKey, salt, 32);
		}

		public override HttpContent CreateRequestContent()
		{
			var cipher = requestResourceAesKey_.CreateEncryptor();
			// The CryptoStream encrypts as the content is read. Request must implement IMessage or
			// the cast throws.
			return new StreamContent(new CryptoStream(MemoryStreamManager.GetStream(((IMessage) Request).ToByteArray()), cipher, CryptoStreamMode.Read));
		}

		public override Stream CreateResponseStream(byte[] data)
		{
			var cipher = requestResourceAesKey_.CreateDecryptor();
			// A wrong key or IV, or bad padding, shows up as a CryptographicException while
			// reading, which FilterException claims.
			return new CryptoStream(base.CreateResponseStream(data), cipher, CryptoStreamMode.Read);
		}

		public override bool FilterException(Exception e)
		{
			return e is CryptographicException;
		}

		public override string GetMessage(System.Exception e)
		{
			if (e is CryptographicException)
				return "Problemas de seguridad en la lectura del mensaje";

			return base.GetMessage(e);
		}		

		public override void Dispose()
		{
			base.Dispose();
			requestResourceAesKey_.Dispose();
		}
	}
}
