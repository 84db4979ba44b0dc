using System;
using System.Security.Cryptography;
using System.Text;

namespace Crypto
{
	internal class SessionCipher
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public SessionCipher()
		{
			global::GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG();
			this._cipher = new global::FHELDEODEOCGBHOFOFGFKMCHBGFPGKLMJNJC.CIMOPKMENFJNOMGACNNABINLCDMOOJLHLKMC(new Func<byte[], byte[], SymmetricAlgorithm>(this.CreateAlgorithm));
			this._sessionId = Guid.NewGuid().ToString().Replace(global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29654), "").ToLowerInvariant();
			string text = SessionCipher.ToHex(SessionCipher.ComputeMd5(Encoding.ASCII.GetBytes(this.SessionId))).Substring(5, 16);
			this._iv = Encoding.ASCII.GetBytes(text);
		}

		public string SessionId
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this._sessionId;
			}
		}

		public byte[] InitializationVector
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this._iv;
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public byte[] Encrypt(byte[] data)
		{
			return this._cipher.HMAOGNEIGDLCCIGIKHGNDFKIJELDOGPGIDOJ(data, Encoding.ASCII.GetBytes(global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29660)), this.InitializationVector);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public byte[] Decrypt(byte[] data)
		{
			return this._cipher.JEFNHBJFHNLBACEKKCKLCMFGCIBDGCEHNFIM(data, Encoding.ASCII.GetBytes(global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29660)), this.InitializationVector);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static byte[] ComputeMd5(byte[] data)
		{
			byte[] result;
			using (MD5 md = MD5.Create())
			{
				result = md.ComputeHash(data);
			}
			return result;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string ToHex(byte[] data)
		{
			StringBuilder stringBuilder = new StringBuilder();
			byte[] array = data;
			int num = 0;
			while (num < array.Length)
			{
				byte b = array[num];
				stringBuilder.Append(b.ToString(global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29696)));
				num++;
			}
			return stringBuilder.ToString();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private SymmetricAlgorithm CreateAlgorithm(byte[] key, byte[] iv)
		{
			return new RijndaelManaged
			{
				BlockSize = 128,
				KeySize = 128,
				IV = this.InitializationVector,
				Key = Encoding.ASCII.GetBytes(global::MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29660)),
				Mode = CipherMode.CBC,
				Padding = PaddingMode.PKCS7
			};
		}

		private readonly global::FHELDEODEOCGBHOFOFGFKMCHBGFPGKLMJNJC.CIMOPKMENFJNOMGACNNABINLCDMOOJLHLKMC _cipher;

		private readonly string _sessionId;

		private readonly byte[] _iv;
	}
}
