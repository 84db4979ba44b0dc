using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Common.Extensions {
	/// <summary>
	/// Extension methods for the <see cref="HashAlgorithm"/> class.
	/// </summary>
	public static class HashAlgorithmExtensions {
		/// <summary>
		/// Asynchronously computes the hash code of a specified byte[].
		/// </summary>
		/// <param name="data">
		/// The data to hash.
		/// </param>
		/// <param name="token">
		/// The cancellation token. Optional.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// A <see cref="Task{TResult}" /> representing the state of the operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="data" /> is null.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// The operation was canceled.
		/// </exception>
		/// <exception cref="AggregateException">
		/// A error occurred while processing the file.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The hashing algorithm has been disposed.
		/// </exception>
		public static async Task<byte[]> ComputeHashAsync<TAlgorithm>(this byte[] data, CancellationToken token = default) where TAlgorithm : HashAlgorithm {
			Check.NotNull(data, nameof(data));

			// Checked here so a token that is already cancelled fails before any hashing stream is
			// created.
			token.ThrowIfCancellationRequested();
			// Delegates to the region overload over the whole array; a zero-length array hashes
			// zero bytes rather than failing.
			return await data.ComputeHashAsync<TAlgorithm>(0, data.Length, token).ConfigureAwait(false);
		}

		/// <summary>
		/// Asynchronously computes the hash code of a specified byte[] and
		/// returns it as string.
		/// </summary>
		/// <param name="data">
		/// The data to hash.
		/// </param>
		/// <param name="token">
		/// The cancellation token. Optional.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// A <see cref="Task{TResult}" /> representing the state of the operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="data" /> is null.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// The operation was canceled.
		/// </exception>
		/// <exception cref="AggregateException">
		/// A error occurred while processing the file.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The hashing algorithm has been disposed.
		/// </exception>
		public static async Task<string> ComputeHashStringAsync<TAlgorithm>(this byte[] data, CancellationToken token = default) where TAlgorithm : HashAlgorithm {
			Check.NotNull(data, nameof(data));

			token.ThrowIfCancellationRequested();
			// Delegates to the region overload over the whole array, so an empty array is hashed
			// as zero bytes.
			return await data.ComputeHashStringAsync<TAlgorithm>(0, data.Length, token).ConfigureAwait(false);
		}

		/// <summary>
		/// Asynchronously computes the hash code of a specified region within a
		/// byte[].
		/// </summary>
		/// <param name="data">
		/// The data to hash.
		/// </param>
		/// <param name="offset">
		/// The offset in <paramref name="data" /> to start hashing.
		/// </param>
		/// <param name="count">
		/// The amount of bytes to hash.
		/// </param>
		/// <param name="token">
		/// The cancellation token. Optional.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// A <see cref="Task{TResult}" /> representing the state of the operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="data" /> is null.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="offset" /> or <paramref name="count" /> are out of range.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// The operation was canceled.
		/// </exception>
		/// <exception cref="AggregateException">
		/// A error occurred while processing the file.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The hashing algorithm has been disposed.
		/// </exception>
		public static async Task<byte[]> ComputeHashAsync<TAlgorithm>(this byte[] data, int offset, int count, CancellationToken token = default) where TAlgorithm : HashAlgorithm {
			Check.NotNull(data, nameof(data));
			Check.InRange(ref offset, 0, data.Length, "$exception.EventArgsOffsetOutOfRange");
			// The upper bound depends on offset, so this check must come after offset is
			// validated; for a 10-byte array with offset 4, count may be 0 through 6.
			Check.InRange(ref count, 0, data.Length - offset, "$exception.EventArgsLengthOutOfRange");

			// Cancellation is checked only after the arguments, so invalid arguments are reported
			// even with a cancelled token.
			token.ThrowIfCancellationRequested();
			// Each call creates and disposes its own hashing stream, so nothing is shared between
			// concurrent calls.
			using (var stream = new HashStream<TAlgorithm>()) {
				await stream.WriteAsync(data, offset, count, token).ConfigureAwait(false);
				// The hash is only read after flushing, so no written bytes are left out of the
				// result.
				await stream.FlushAsync(token).ConfigureAwait(false);
				return stream.Hash;
			}
		}

		/// <summary>
		/// Asynchronously computes the hash code of a specified region within a
		/// byte[] and returns it as string.
		/// </summary>
		/// <param name="data">
		/// The data to hash.
		/// </param>
		/// <param name="offset">
		/// The offset in <paramref name="data" /> to start hashing.
		/// </param>
		/// <param name="count">
		/// The amount of bytes to hash.
		/// </param>
		/// <param name="token">
		/// The cancellation token. Optional.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// A <see cref="Task{TResult}" /> representing the state of the operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="data" /> is null.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="offset" /> or <paramref name="count" /> are out of range.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// The operation was canceled.
		/// </exception>
		/// <exception cref="AggregateException">
		/// A error occurred while processing the file.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The hashing algorithm has been disposed.
		/// </exception>
		public static async Task<string> ComputeHashStringAsync<TAlgorithm>(this byte[] data, int offset, int count, CancellationToken token = default) where TAlgorithm : HashAlgorithm {
			Check.NotNull(data, nameof(data));
			Check.InRange(ref offset, 0, data.Length, "$exception.EventArgsOffsetOutOfRange");
			// Must follow the offset check, since the bound data.Length - offset is only
			// meaningful once offset lies in 0..data.Length.
			Check.InRange(ref count, 0, data.Length - offset, "$exception.EventArgsLengthOutOfRange");

			token.ThrowIfCancellationRequested();
			using (var stream = new HashStream<TAlgorithm>()) {
				await stream.WriteAsync(data, offset, count, token).ConfigureAwait(false);
				// Flushing before reading HashString ensures every written byte is part of the
				// result.
				await stream.FlushAsync(token).ConfigureAwait(false);
				return stream.HashString;
			}
		}

		/// <summary>
		/// Asynchronously computes the hash code of a specified file.
		/// </summary>
		/// <param name="fileInfo">
		/// The file to hash.
		/// </param>
		/// <param name="token">
		/// The cancellation token. Optional.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// A <see cref="Task{TResult}" /> representing the state of the operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="fileInfo" /> is null.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// The operation was canceled.
		/// </exception>
		/// <exception cref="AggregateException">
		/// A error occurred while processing the file.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The cancellation token has been disposed.
		/// </exception>
		public static async Task<string> ComputeHashStringAsync<TAlgorithm>(this FileInfo fileInfo, CancellationToken token = default) where TAlgorithm : HashAlgorithm {
			Check.NotNull(fileInfo, nameof(fileInfo));

			token.ThrowIfCancellationRequested();
			// The file stream is owned and disposed here, even when hashing fails or is cancelled;
			// the stream overload rewinds it, which a freshly opened file does not need but
			// tolerates.
			using (var stream = fileInfo.OpenAsyncRead()) {
				return await stream.ComputeHashStringAsync<TAlgorithm>(token).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Asynchronously computes the hash code of a specified file.
		/// </summary>
		/// <param name="fileInfo">
		/// The file to hash.
		/// </param>
		/// <param name="token">
		/// The cancellation token. Optional.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// A <see cref="Task{TResult}" /> representing the state of the operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="fileInfo" /> is null.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// The operation was canceled.
		/// </exception>
		/// <exception cref="AggregateException">
		/// A error occurred while processing the file.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The cancellation token has been disposed.
		/// </exception>
		public static async Task<byte[]> ComputeHashAsync<TAlgorithm>(this FileInfo fileInfo, CancellationToken token = default) where TAlgorithm : HashAlgorithm {
			Check.NotNull(fileInfo, nameof(fileInfo));

			token.ThrowIfCancellationRequested();
			// The opened file stream is disposed here whether hashing completes, fails or is
			// cancelled.
			using (var stream = fileInfo.OpenAsyncRead()) {
				return await stream.ComputeHashAsync<TAlgorithm>(token).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Asynchronously computes the hash code of a specified <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">
		/// The stream to hash.
		/// </param>
		/// <param name="token">
		/// The cancellation token. Optional.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// A <see cref="Task{TResult}" /> representing the state of the operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="stream" /> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// <paramref name="stream" /> can't seek or can't read.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// The operation was canceled.
		/// </exception>
		/// <exception cref="AggregateException">
		/// A error occurred while processing the stream.
		/// </exception>
		/// <exception cref="IOException">
		/// An I/O error has occured.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The stream or hashing algorithm has been disposed.
		/// </exception>
		public static async Task<byte[]> ComputeHashAsync<TAlgorithm>(this Stream stream, CancellationToken token = default) where TAlgorithm : HashAlgorithm {
			Check.NotNull(stream, nameof(stream));
			Check.Condition(() => stream.CanSeek, nameof(stream), "$exception.InvalidStreamSeek");
			Check.Condition(() => stream.CanRead, nameof(stream), "$exception.InvalidStreamRead");
			// The stream is always rewound to its start, so whatever position the caller left it
			// at is ignored and the whole stream is hashed; this is why a seekable stream is
			// required. The position is left at the end afterwards.
			stream.Position = 0;

			// Checked after the stream has been rewound, so a cancelled call still leaves the
			// stream at position 0.
			token.ThrowIfCancellationRequested();
			using (var output = new HashStream<TAlgorithm>()) {
				// Copies in 4096-byte chunks; cancellation is passed to the copy, so a cancelled
				// token can stop the hash part way through.
				await stream.CopyToAsync(output, 4096, token).ConfigureAwait(false);
				// Flush after the copy so the finished hash covers everything copied before Hash
				// is read.
				await output.FlushAsync(token).ConfigureAwait(false);
				return output.Hash;
			}
		}

		/// <summary>
		/// Asynchronously computes the hash code of a specified
		/// <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">
		/// The stream to hash.
		/// </param>
		/// <param name="token">
		/// The cancellation token. Optional.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// A <see cref="Task{TResult}" /> representing the state of the operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="stream" /> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// <paramref name="stream" /> can't seek or can't read.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// The operation was canceled.
		/// </exception>
		/// <exception cref="AggregateException">
		/// A error occurred while processing the stream.
		/// </exception>
		/// <exception cref="IOException">
		/// An I/O error has occured.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The stream or hashing algorithm has been disposed.
		/// </exception>
		public static async Task<string> ComputeHashStringAsync<TAlgorithm>(this Stream stream, CancellationToken token = default) where TAlgorithm : HashAlgorithm {
			Check.NotNull(stream, nameof(stream));
			Check.Condition(() => stream.CanSeek, nameof(stream), "$exception.InvalidStreamSeek");
			Check.Condition(() => stream.CanRead, nameof(stream), "$exception.InvalidStreamRead");
			// The stream is always rewound to its start, so the whole stream is hashed regardless
			// of the caller's position; this is why seeking must be supported. The position is
			// left at the end afterwards.
			stream.Position = 0;

			// Checked after rewinding, so even a cancelled call moves the stream back to its
			// start.
			token.ThrowIfCancellationRequested();
			using (var output = new HashStream<TAlgorithm>()) {
				// Copies in 4096-byte chunks and passes the token through, so cancellation can
				// interrupt a long stream.
				await stream.CopyToAsync(output, 4096, token).ConfigureAwait(false);
				// Flush after the copy so HashString reflects every byte copied from the source.
				await output.FlushAsync(token).ConfigureAwait(false);
				return output.HashString;
			}
		}

		/// <summary>
		/// Computes the hash code of a specified byte[].
		/// </summary>
		/// <param name="data">
		/// The data to hash.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// The hash.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="data" /> is null.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The hashing algorithm has been disposed.
		/// </exception>
		public static byte[] ComputeHash<TAlgorithm>(this byte[] data) where TAlgorithm : HashAlgorithm {
			if (data == null) {
				throw new ArgumentNullException(nameof(data));
			}

			// Hashes the whole array by delegating to the region overload, which repeats the null
			// and range checks.
			return data.ComputeHash<TAlgorithm>(0, data.Length);
		}

		/// <summary>
		/// Computes the hash code of a specified byte[] and returns it as string.
		/// </summary>
		/// <param name="data">
		/// The data to hash.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// The hash.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="data" /> is null.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The hashing algorithm has been disposed.
		/// </exception>
		public static string ComputeHashString<TAlgorithm>(this byte[] data) where TAlgorithm : HashAlgorithm {
			if (data == null) {
				throw new ArgumentNullException(nameof(data));
			}

			// Hashes the whole array through the region overload; an empty array gives the hash of
			// zero bytes.
			return data.ComputeHashString<TAlgorithm>(0, data.Length);
		}

		/// <summary>
		/// Computes the hash code of a specified region within a byte[].
		/// </summary>
		/// <param name="data">
		/// The data to hash.
		/// </param>
		/// <param name="offset">
		/// The offset in <paramref name="data" /> to start hashing.
		/// </param>
		/// <param name="count">
		/// The amount of bytes to hash.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// The hash.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="data" /> is null.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="offset" /> or <paramref name="count" /> are out of range.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The hashing algorithm has been disposed.
		/// </exception>
		public static byte[] ComputeHash<TAlgorithm>(this byte[] data, int offset, int count) where TAlgorithm : HashAlgorithm {
			if (data == null) {
				throw new ArgumentNullException(nameof(data));
			}
			// An offset equal to data.Length is accepted, so that together with a count of 0 it
			// hashes an empty region; an empty array therefore yields the hash of zero bytes
			// rather than an error.
			if (offset < 0 || offset > data.Length) {
				throw new ArgumentOutOfRangeException("$exception.EventArgsOffsetOutOfRange");
			}
			if (count < 0 || count > data.Length - offset) {
				// This reuses the offset message key for a bad count, so both range failures carry
				// the same text. The subtraction cannot overflow because offset is already known
				// to lie between 0 and data.Length.
				throw new ArgumentOutOfRangeException("$exception.EventArgsOffsetOutOfRange");
			}

			// A fresh hashing stream per call keeps no state between calls and is disposed once
			// the hash has been read.
			using (var stream = new HashStream<TAlgorithm>()) {
				stream.Write(data, offset, count);
				// Flushing before reading Hash ensures all written bytes are included.
				stream.Flush();
				return stream.Hash;
			}
		}

		/// <summary>
		/// Computes the hash code of a specified region within a byte[] and returns
		/// it as string.
		/// </summary>
		/// <param name="data">
		/// The data to hash.
		/// </param>
		/// <param name="offset">
		/// The offset in <paramref name="data" /> to start hashing.
		/// </param>
		/// <param name="count">
		/// The amount of bytes to hash.
		/// </param>
		/// <typeparam name="TAlgorithm">
		/// The type of the hashing algorithm.
		/// </typeparam>
		/// <returns>
		/// The hash.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="data" /> is null.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="offset" /> or <paramref name="count" /> are out of range.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// The hashing algorithm has been disposed.
		/// </exception>
		public static string ComputeHashString<TAlgorithm>(this byte[] data, int offset, int count) where TAlgorithm : HashAlgorithm {
			if (data == null) {
				throw new ArgumentNullException(nameof(data));
			}
			// An offset equal to data.Length is allowed so that an empty region can be hashed; a
			// zero-length array with offset 0 and count 0 passes both checks.
			if (offset < 0 || offset > data.Length) {
				throw new ArgumentOutOfRangeException("$exception.EventArgsOffsetOutOfRange");
			}
			if (count < 0 || count > data.Length - offset) {
				// This reuses the offset message key for a bad count. Since offset was checked
				// first, data.Length - offset is never negative, so for a 10-byte array with
				// offset 4 the largest allowed count is 6.
				throw new ArgumentOutOfRangeException("$exception.EventArgsOffsetOutOfRange");
			}

			using (var stream = new HashStream<TAlgorithm>()) {
				stream.Write(data, offset, count);
				// Flushing before reading HashString ensures all written bytes are included.
				stream.Flush();
				return stream.HashString;
			}
		}
	}
}
