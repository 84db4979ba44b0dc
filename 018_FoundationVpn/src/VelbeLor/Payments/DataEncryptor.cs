/*
 * Runs one-shot symmetric encryption and decryption through an algorithm factory supplied at
 * construction, creating and disposing a fresh algorithm and transform on every call. The plain
 * Encrypt and Decrypt overloads fill in a zero IV when none is given and process the whole buffer
 * with TransformFinalBlock. The WithAuth pair adds a SHA-1 tag over the ciphertext. Encryption
 * appends 20 bytes hashed from authKey, then the ciphertext, then authKey again. Decryption
 * recomputes that tag over all but the last 20 bytes, throws on a mismatch, and only then decrypts
 * the leading part.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Foundation.Common;

namespace Foundation.Vpn.VelbeLor.Payments
{
    /// <summary>
    /// Class that performs data encryption and decryption
    /// </summary>
    internal class DataEncryptor
    {
        /// <summary>
        /// Initialization vector data array length
        /// </summary>
        private const int IvArrayLength = 16;

        /// <summary>
        /// Length of the SHA-1 authentication hash appended to encrypted data
        /// </summary>
        private const int AuthHashLength = 20;

        /// <summary>
        /// Instantiates a cipher encryption provider, that will be used for all encrypting
        /// and decrypting operations during the DataEncryptor life
        /// </summary>
        private readonly Func<byte[], byte[], SymmetricAlgorithm> _algorithmProvider;

        /// <summary>
        /// Creates a data encryptor instance
        /// </summary>
        /// <param name="algorithmProvider">Encryption provider, that will be used for all called
        /// encryption and decryption methods during the DataEncryptor instance life</param>
        public DataEncryptor(Func<byte[], byte[], SymmetricAlgorithm> algorithmProvider)
        {
            // The factory is required, since every Encrypt and Decrypt overload calls it with the
            // key and IV.
            _algorithmProvider = Guard.VerifyArgumentNotNull(algorithmProvider);
        }


        /// <summary>
        /// Encrypts the data using the specified key
        /// </summary>
        /// <param name="data">Data to be encrypted</param>
        /// <param name="key">Encryption key</param>
        /// <returns>Encrypted data</returns>
        public byte[] Encrypt(byte[] data, byte[] key)
        {
            return Encrypt(data, key, null);
        }

        /// <summary>
        /// Encrypts the data using the specified key and initialization vector
        /// </summary>
        /// <param name="data">Data to be encrypted</param>
        /// <param name="key">Encryption key</param>
        /// <param name="iv">Initialization vector. If null, array of all zeros will be used</param>
        /// <returns>Encrypted data</returns>
        public byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            Guard.ThrowIfNullArgument(data, nameof(data));
            Guard.ThrowIfNullArgument(key, nameof(key));

            if (iv == null)
            {
                // A new array is made on every call, sized to one 128-bit block.
                iv = new byte[IvArrayLength];
            }

            // Both objects are disposed when the call ends, so the factory has to return a new
            // algorithm each time rather than a shared one.
            using (SymmetricAlgorithm encAlgorithm = _algorithmProvider(key, iv))
            using (ICryptoTransform encryptor = encAlgorithm.CreateEncryptor())
            {
                // One call encrypts the whole input and applies the algorithm's padding. With
                // PKCS7 and 16-byte blocks, a 20-byte input becomes 32 bytes and a 32-byte input
                // becomes 48.
                return encryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Encrypts the data using the specified key
        /// Safely appends authentication hash to the already encrypted data via SHA-1 
        /// </summary>
        /// <param name="data">Data to be encrypted</param>
        /// <param name="key">Encryption key</param>
        /// <param name="authKey">Secret key to be included into outgoing data hash</param>
        /// <returns>Encrypted data</returns>
        public byte[] EncryptWithAuth(byte[] data, byte[] key, byte[] authKey)
        {
            return EncryptWithAuth(data, key, authKey, null);
        }

        /// <summary>
        /// Encrypts the data using the specified key and initialization vector
        /// Safely appends authentication hash to the already encrypted data via SHA-1 
        /// </summary>
        /// <param name="data">Data to be encrypted</param>
        /// <param name="key">Encryption key</param>
        /// <param name="authKey">Secret key to be included into outgoing data hash</param>
        /// <param name="iv">Initialization vector. If null, array of all zeros will be used</param>
        /// <returns>Encrypted data</returns>
        public byte[] EncryptWithAuth(byte[] data, byte[] key, byte[] authKey, byte[] iv)
        {
            Guard.ThrowIfNullArgument(data, nameof(data));
            Guard.ThrowIfNullArgument(key, nameof(key));
            Guard.ThrowIfNullArgument(authKey, nameof(authKey));

            // Encrypting first means the tag covers the ciphertext, so DecryptWithAuth can check
            // it before decrypting anything.
            var encData = Encrypt(data, key, iv);
            using (SHA1 shaAlgorithm = SHA1.Create())
            {
                // The hash is fed authKey, the ciphertext, then authKey again. TransformBlock with
                // a null output only feeds the hash, and Hash can be read only after
                // TransformFinalBlock.
                shaAlgorithm.TransformBlock(authKey, 0, authKey.Length, null, 0);
                shaAlgorithm.TransformBlock(encData, 0, encData.Length, null, 0);
                shaAlgorithm.TransformFinalBlock(authKey, 0, authKey.Length);
                var hash = shaAlgorithm.Hash;

                // The 20-byte SHA-1 digest is appended, so a 32-byte ciphertext yields 52 bytes.
                return encData.Concat(hash).ToArray();
            }
        }

        /// <summary>
        /// Decrypatas the data using specified key
        /// </summary>
        /// <param name="data">Data to be decrypted</param>
        /// <param name="key">Decryption key</param>
        /// <returns>Decrypted data</returns>
        public byte[] Decrypt(byte[] data, byte[] key)
        {
            return Decrypt(data, key, null);
        }

        /// <summary>
        /// Decrypatas the data using specified key and initialization vector
        /// </summary>
        /// <param name="data">Data to be decrypted</param>
        /// <param name="key">Decryption key</param>
        /// <param name="iv">Initialization vector. If null, array of all zeros will be used</param>
        /// <returns>Decrypted data</returns>
        public byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            Guard.ThrowIfNullArgument(data, nameof(data));
            Guard.ThrowIfNullArgument(key, nameof(key));

            if (iv == null)
            {
                iv = new byte[IvArrayLength];
            }

            using (SymmetricAlgorithm encAlgorithm = _algorithmProvider(key, iv))
            using (ICryptoTransform decryptor = encAlgorithm.CreateDecryptor())
            {
                // Decryption must use the same key, IV and padding as encryption, because
                // TransformFinalBlock strips the padding from the last block.
                return decryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Decrypatas the data using specified key
        /// Additionally checkes encrypted data authentication hash
        /// </summary>
        /// <param name="data">Data to be decrypted, that has auth hash appended</param>
        /// <param name="key">Decryption key</param>
        /// <param name="authKey">Secret key used by the sender to calculate encrypted data
        /// authentication hash</param>
        /// <returns>Decrypted data</returns>
        public byte[] DecryptWithAuth(byte[] data, byte[] key, byte[] authKey)
        {
            return DecryptWithAuth(data, key, authKey, null);
        }

        /// <summary>
        /// Decrypatas the data using specified key and initialization vector
        /// Additionally checkes encrypted data authentication hash
        /// </summary>
        /// <param name="data">Data to be decrypted, that has auth hash appended</param>
        /// <param name="key">Decryption key</param>
        /// <param name="authKey">Secret key used by the sender to calculate encrypted data
        /// authentication hash</param>
        /// <param name="iv">Initialization vector. If null, array of all zeros will be used</param>
        /// <returns>Decrypted data</returns>
        public byte[] DecryptWithAuth(byte[] data, byte[] key, byte[] authKey, byte[] iv)
        {
            Guard.ThrowIfNullArgument(data, nameof(data));
            Guard.ThrowIfNullArgument(key, nameof(key));
            Guard.ThrowIfNullArgument(authKey, nameof(authKey));

            byte[] generatedHash;
            using (SHA1 shaAlgorithm = SHA1.Create())
            {
                shaAlgorithm.TransformBlock(authKey, 0, authKey.Length, null, 0);
                // Everything except the trailing 20 tag bytes is hashed, in the same authKey,
                // data, authKey order as EncryptWithAuth. Input shorter than 20 bytes makes the
                // count negative, and the call throws.
                shaAlgorithm.TransformBlock(data, 0, data.Length - AuthHashLength, null, 0);
                shaAlgorithm.TransformFinalBlock(authKey, 0, authKey.Length);
                generatedHash = shaAlgorithm.Hash;
            }

            // The tag length comes from the computed digest, 20 for SHA-1, so for a 52-byte input
            // the tag starts at index 32.
            var hashStart = data.Length - generatedHash.Length;
            var receivedHash = data.Skip(hashStart);
            // A mismatch throws before any decryption, so data with a wrong tag or wrong authKey
            // never reaches Decrypt.
            if (!generatedHash.SequenceEqual(receivedHash))
            {
                throw new Exception("Authentication hash on decrypted data is not recognized");
            }

            // Only the leading ciphertext, without the tag, is decrypted. The IV follows the same
            // null-means-zero rule as Decrypt.
            return Decrypt(data.Take(hashStart).ToArray(), key, iv);
        }
    }
}
