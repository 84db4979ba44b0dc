/*
 * Encrypts and decrypts with AES-128 in CBC mode with PKCS7 padding through a DataEncryptor, using
 * a fixed ASCII key and an IV made fresh for each instance. The constructor turns a random GUID
 * into a lowercase hex basis, hashes it with MD5 and takes 16 hex characters of the hash as the IV
 * bytes. InitializationVectorBasis is exposed so that a holder of the basis can rebuild the same
 * IV. One instance therefore has to encrypt a request and also decrypt its reply.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Foundation.Vpn.VelbeLor.Payments
{
    internal class AesCipher {
        private readonly DataEncryptor _encryptor;

        private const string Key = "YOUR_AES_KEY_16B";
        private const int HashOffset = 5;
        private const int IvLength = 16;

        public AesCipher()
        {
            // The factory ignores its key and iv arguments and reads Key and
            // InitializationVectorData instead; it runs only inside Encrypt or Decrypt, after the
            // constructor has set the IV.
            _encryptor = new DataEncryptor((key, iv) => new RijndaelManaged()
            {
                BlockSize = 128,
                KeySize = 128,
                IV = InitializationVectorData,
                Key = Encoding.ASCII.GetBytes(Key),
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
            });

            InitializationVectorBasis = Guid.NewGuid().ToString().Replace("-", "").ToLowerInvariant();
            var hash = HexToStr(HashMd5(Encoding.ASCII.GetBytes(InitializationVectorBasis)));
            // The MD5 hex string is 32 characters long. Substring(5, 16) takes characters 5
            // through 20, which gives exactly the 16 bytes a 128-bit block needs.
            var ivStr = hash.Substring(HashOffset, IvLength);

            InitializationVectorData = Encoding.ASCII.GetBytes(ivStr);
        }

        public string InitializationVectorBasis { get; }
        public byte[] InitializationVectorData { get; }

        public byte[] Encrypt(byte[] data) =>
        _encryptor.Encrypt(data, Encoding.ASCII.GetBytes(Key), InitializationVectorData);

        public byte[] Decrypt(byte[] data) =>
        _encryptor.Decrypt(data, Encoding.ASCII.GetBytes(Key), InitializationVectorData);

        /// <summary>
        /// Calculates hash on give bytes
        /// </summary>
        /// <param name="data">data to calculate hash on</param>
        /// <returns>Hash bytes</returns>
        private static byte[] HashMd5(byte[] data)
        {
            using (MD5 md5Provider = MD5.Create())
            {
                return md5Provider.ComputeHash(data);
            }
        }

        /// <summary>
        /// Converts binary data to string representation
        /// In particular case we use it to convert hash to hex form of string
        /// </summary>
        /// <param name="data">Binary data</param>
        /// <returns>String representation of binary data</returns>
        private static string HexToStr(byte[] data)
        {
            var stringBuilder = new StringBuilder();
            foreach (var t in data)
            {
                stringBuilder.Append(t.ToString("x2"));
            }

            return stringBuilder.ToString();
        }
    }
}
