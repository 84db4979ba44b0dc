namespace Foundation.Common {
  using System;
  using System.Linq;
  using System.Security.Cryptography;

  /// <summary>
  /// A cipher provider.
  /// </summary>
  internal class CipherProvider {
    /// <summary>
    /// The cipher factory.
    /// </summary>
    private readonly Func<byte[], byte[], SymmetricAlgorithm> cipherFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="CipherProvider" /> class.
    /// </summary>
    public CipherProvider(Func<byte[], byte[], SymmetricAlgorithm> cipherFactory) {
      this.cipherFactory = Guard.VerifyArgumentNotNull(cipherFactory);
    }

    /// <summary>
    /// Encrypts a buffer using a key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="buffer">The buffer.</param>
    /// <returns>The encrypted buffer.</returns>
    public byte[] EncryptBuffer(byte[] buffer, byte[] key) {
      return this.EncryptBuffer(buffer, key, null);
    }

    /// <summary>
    /// Encrypts a buffer using a key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="initial">The initial vector, or null for a random one that leads the result.</param>
    /// <returns>The encrypted buffer.</returns>
    public byte[] EncryptBuffer(byte[] buffer, byte[] key, byte[] initial) {
      Guard.ThrowIfNullArgument(buffer, "buffer");
      Guard.ThrowIfNullArgument(key, "key");

      bool leadWithInitial = initial == null;
      if (leadWithInitial) {
        initial = new byte[16];
        using (RandomNumberGenerator random = RandomNumberGenerator.Create()) {
          random.GetBytes(initial);
        }
      }

      using (SymmetricAlgorithm aes = this.cipherFactory(key, initial))
      using (ICryptoTransform transform = aes.CreateEncryptor()) {
        byte[] encrypted = transform.TransformFinalBlock(buffer, 0, buffer.Length);
        return leadWithInitial ? initial.Concat(encrypted).ToArray() : encrypted;
      }
    }

    /// <summary>
    /// Encrypts a buffer with prefix hash using a key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="prefix">The prefix.</param>
    /// <returns>The encrypted buffer with prefix hash.</returns>
    public byte[] EncryptBufferWithPrefixHash(byte[] buffer, byte[] key, byte[] prefix) {
      return this.EncryptBufferWithPrefixHash(buffer, key, prefix, null);
    }

    /// <summary>
    /// Encrypts a buffer with prefix hash using a key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="prefix">The prefix.</param>
    /// <param name="initial">The initial.</param>
    /// <returns>The encrypted buffer with prefix hash.</returns>
    public byte[] EncryptBufferWithPrefixHash(byte[] buffer, byte[] key, byte[] prefix, byte[] initial) {
      Guard.ThrowIfNullArgument(buffer, "buffer");
      Guard.ThrowIfNullArgument(key, "key");
      Guard.ThrowIfNullArgument(prefix, "prefix");

      var encryptedBytes = this.EncryptBuffer(buffer, key, initial);

      using (SHA1 sha1 = SHA1.Create()) {
        sha1.TransformBlock(prefix, 0, prefix.Length, null, 0);
        sha1.TransformBlock(encryptedBytes, 0, encryptedBytes.Length, null, 0);
        sha1.TransformFinalBlock(prefix, 0, prefix.Length);
        byte[] hashBytes = sha1.Hash;

        return encryptedBytes.Concat(hashBytes).ToArray();
      }
    }

    /// <summary>
    /// Decrypts a buffer using a key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="buffer">The buffer.</param>
    /// <returns>The decrypted buffer.</returns>
    public byte[] DecryptBuffer(byte[] buffer, byte[] key) {
      return this.DecryptBuffer(buffer, key, null);
    }

    /// <summary>
    /// Decrypts a buffer using a key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="initial">The initial vector, or null to read it from the start of the buffer.</param>
    /// <returns>The decrypted buffer.</returns>
    public byte[] DecryptBuffer(byte[] buffer, byte[] key, byte[] initial) {
      Guard.ThrowIfNullArgument(buffer, "buffer");
      Guard.ThrowIfNullArgument(key, "key");

      if (initial == null) {
        initial = buffer.Take(16).ToArray();
        buffer = buffer.Skip(16).ToArray();
      }

      using (SymmetricAlgorithm aes = this.cipherFactory(key, initial))
      using (ICryptoTransform transform = aes.CreateDecryptor()) {
        return transform.TransformFinalBlock(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Decrypts a buffer with prefix hash using a key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="prefix">The prefix.</param>
    /// <returns>The decrypted buffer.</returns>
    public byte[] DecryptBufferWithPrefixHash(byte[] buffer, byte[] key, byte[] prefix) {
      return this.DecryptBufferWithPrefixHash(buffer, key, prefix, null);
    }

    /// <summary>
    /// Decrypts a buffer with prefix hash using a key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="prefix">The prefix.</param>
    /// <param name="initial">The initial.</param>
    /// <returns>The decrypted buffer.</returns>
    public byte[] DecryptBufferWithPrefixHash(byte[] buffer, byte[] key, byte[] prefix, byte[] initial) {
      Guard.ThrowIfNullArgument(buffer, "buffer");
      Guard.ThrowIfNullArgument(key, "key");
      Guard.ThrowIfNullArgument(prefix, "prefix");

      byte[] hash;
      using (SHA1 sha1 = SHA1.Create()) {
        sha1.TransformBlock(prefix, 0, prefix.Length, null, 0);
        sha1.TransformBlock(buffer, 0, buffer.Length - (sha1.HashSize / 8), null, 0);
        sha1.TransformFinalBlock(prefix, 0, prefix.Length);
        hash = sha1.Hash;
      }
      int index = buffer.Length - hash.Length;
      if (!hash.SequenceEqual(buffer.Skip(index))) {
        throw new Exception("Encrypted bufffer hash does not match expected hash");
      }

      return this.DecryptBuffer(buffer.Take(index).ToArray(), key, initial);
    }
  }
}
