/*
 * Wraps an HTTP response message so that each read path (raw bytes, typed deserialization, a JSON
 * tree, or a stream) and the status check record any failure in the shared Metadata.Exception and
 * rethrow it as HttpChannelException carrying that same metadata. The constructor refuses a
 * missing request, message or content, so later members use Content without further checks.
 * Streams are handed out through a nested wrapper that applies the same recording to its read
 * members and checks a token captured when the stream was requested. MarkAsFailed lets a caller
 * record a failure that happened outside these reads, and Dispose releases the message.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.IO;
using FileFormatException = System.IO.FileFormatException;
using Foundation.Common.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Foundation.Common.Web
{
    public sealed class HttpChannelResponse
        : IDisposable
    {
        internal HttpChannelResponse(
            HttpChannelRequest request,
            HttpResponseMessage responseMessage,
            ResponseMetadata metadata)
        {
            Check.NotNull(request, nameof(request));
            Check.NotNull(responseMessage, nameof(responseMessage));

            if (responseMessage.Content == null)
            {
                // Every read member dereferences Content, so a response without it is refused
                // here; the text names the request URI to identify the failing call.
                throw new ArgumentNullException(
                    string.Format(
                        "Null response content: {0}.",
                        request.AbsoluteUri));
            }

            this.Request = request;
            this.ResponseMessage = responseMessage;
            // Metadata is stored as given and is the object later read failures write into, so the
            // caller and any thrown HttpChannelException see the same instance.
            this.Metadata = metadata;
        }

        public HttpChannelRequest Request { get; }

        public ResponseMetadata Metadata { get; }

        /// <summary>
        /// Kept private so callers reach the content only through the members below, each of which
        /// records failures in Metadata.
        /// </summary>
        private HttpResponseMessage ResponseMessage { get; }

        public async Task<byte[]> ReadAsByteArray()
        {
            try
            {
                return await this.ResponseMessage.Content.ReadAsByteArrayAsync();
            }
            catch (Exception x)
            {
                // Recorded before throwing so the metadata reflects the failure even if the caller
                // catches and discards the exception.
                this.Metadata.Exception = x;

                throw new HttpChannelException(x.Message, x)
                {
                    ResponseMetadata = this.Metadata
                };
            }
        }

        public Task<JToken> ReadAsJson()
        {
            return this.ReadAsJson(CancellationToken.None);
        }

        /// <summary>
        /// Forwards every member to the inner stream. Only the read members check the captured
        /// token first, and Read, ReadByte, ReadAsync, EndRead and CopyToAsync also convert
        /// failures into HttpChannelException carrying the owner's metadata; write, seek and flush
        /// members pass straight through.
        /// </summary>
        private sealed class ReadOnlyStreamWrapper
            : Stream
        {
            public ReadOnlyStreamWrapper(
                HttpChannelResponse owner,
                Stream stream,
                CancellationToken cancellationToken)
            {
                this.Owner = owner;
                this.Stream = stream;
                this.CancellationToken = cancellationToken;
            }

            public override bool CanRead => this.Stream.CanRead;

            public override bool CanSeek => this.Stream.CanSeek;

            public override bool CanWrite => this.Stream.CanWrite;

            public override long Length => this.Stream.Length;

            public override long Position
            {
                get { return this.Stream.Position; }
                set { this.Stream.Position = value; }
            }

            private HttpChannelResponse Owner { get; }

            private Stream Stream { get; }

            private CancellationToken CancellationToken { get; }

            public override void Flush()
            {
                this.Stream.Flush();
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                return this.Stream.Seek(offset, origin);
            }

            public override void SetLength(long value)
            {
                this.Stream.SetLength(value);
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                // The token is checked only before the call, so a cancellation that arrives while
                // this blocking read is running is not observed until the next read.
                this.CancellationToken.ThrowIfCancellationRequested();

                try
                {
                    return this.Stream.Read(buffer, offset, count);
                }
                catch (Exception x)
                {
                    this.Owner.Metadata.Exception = x;

                    throw new HttpChannelException(x.Message, x)
                    {
                        ResponseMetadata = this.Owner.Metadata
                    };
                }
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                this.Stream.Write(buffer, offset, count);
            }

            /// <summary>
            /// Two tokens apply: the one captured at creation is checked once up front, and the
            /// argument is passed on to the inner copy.
            /// </summary>
            public override async Task CopyToAsync(Stream destination, int bufferSize, CancellationToken cancellationToken)
            {
                this.CancellationToken.ThrowIfCancellationRequested();

                try
                {
                    await this.Stream.CopyToAsync(destination, bufferSize, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception x)
                {
                    this.Owner.Metadata.Exception = x;

                    throw new HttpChannelException(x.Message, x)
                    {
                        ResponseMetadata = this.Owner.Metadata
                    };
                }
            }

            public override void Close()
            {
                this.Stream.Close();
            }

            public override Task FlushAsync(CancellationToken cancellationToken)
            {
                return this.Stream.FlushAsync(cancellationToken);
            }

            public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
            {
                this.CancellationToken.ThrowIfCancellationRequested();

                // Failures of the pending read are not converted here; they surface when EndRead
                // is called, which records them.
                return this.Stream.BeginRead(buffer, offset, count, callback, state);
            }

            public override int EndRead(IAsyncResult asyncResult)
            {
                this.CancellationToken.ThrowIfCancellationRequested();

                try
                {
                    return this.Stream.EndRead(asyncResult);
                }
                catch (Exception x)
                {
                    this.Owner.Metadata.Exception = x;

                    throw new HttpChannelException(x.Message, x)
                    {
                        ResponseMetadata = this.Owner.Metadata
                    };
                }
            }

            public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
            {
                this.CancellationToken.ThrowIfCancellationRequested();

                try
                {
                    return await this.Stream.ReadAsync(buffer, offset, count, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception x)
                {
                    this.Owner.Metadata.Exception = x;

                    throw new HttpChannelException(x.Message, x)
                    {
                        ResponseMetadata = this.Owner.Metadata
                    };
                }
            }

            public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
            {
                return this.Stream.BeginWrite(buffer, offset, count, callback, state);
            }

            public override void EndWrite(IAsyncResult asyncResult)
            {
                this.Stream.EndWrite(asyncResult);
            }

            public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
            {
                return this.Stream.WriteAsync(buffer, offset, count, cancellationToken);
            }

            public override int ReadByte()
            {
                this.CancellationToken.ThrowIfCancellationRequested();

                try
                {
                    return this.Stream.ReadByte();
                }
                catch (Exception x)
                {
                    this.Owner.Metadata.Exception = x;

                    throw new HttpChannelException(x.Message, x)
                    {
                        ResponseMetadata = this.Owner.Metadata
                    };
                }
            }

            public override void WriteByte(byte value)
            {
                this.Stream.WriteByte(value);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Disposing the wrapper also disposes the content stream it was built around.
                    this.Stream.Dispose();
                }

                base.Dispose(disposing);
            }
        }

        public async Task<T> Deserialize<T>()
        {
            try
            {
                // The whole body is read into a string before parsing, so the full content is held
                // in memory at once.
                string str = await this.ResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);

                return ObjectFormatter.FromJson<T>(str);
            }
            catch (JsonException x)
            {
                this.Metadata.Exception = new FileFormatException(this.Request.AbsoluteUri, x);

                throw new HttpChannelException(x.Message, x)
                {
                    ResponseMetadata = this.Metadata
                };
            }
            catch (Exception x)
            {
                this.Metadata.Exception = x;

                throw new HttpChannelException(x.Message, x)
                {
                    ResponseMetadata = this.Metadata
                };
            }
        }

        public async Task<JToken> ReadAsJson(CancellationToken cancellationToken)
        {
            try
            {
                // The body is decoded as UTF-8 whatever charset the response declares; the stream
                // and both readers are disposed once the token has been fully loaded.
                using (Stream ss = await this.ResponseMessage.Content.ReadAsStreamAsync())
                using (StreamReader sr = new StreamReader(ss, System.Text.Encoding.UTF8))
                using (JsonTextReader reader = new JsonTextReader(sr))
                {
                    // Date-like strings stay string tokens instead of being converted to DateTime
                    // values, so their original text is kept.
                    reader.DateParseHandling = DateParseHandling.None;

                    // A cancellation raised here is caught by the general handler below and
                    // reaches the caller as HttpChannelException, unlike in the stream wrapper,
                    // which lets it pass through.
                    return await JToken.LoadAsync(reader, cancellationToken);
                }
            }
            catch (JsonException x)
            {
                this.Metadata.Exception = new FileFormatException(this.Request.AbsoluteUri, x);

                throw new HttpChannelException(x.Message, x)
                {
                    ResponseMetadata = this.Metadata
                };
            }
            catch (Exception x)
            {
                this.Metadata.Exception = x;

                throw new HttpChannelException(x.Message, x)
                {
                    ResponseMetadata = this.Metadata
                };
            }
        }

        public Task<Stream> ReadAsStreamAsync()
        {
            return this.ReadAsStreamAsync(CancellationToken.None);
        }

        public async Task<Stream> ReadAsStreamAsync(CancellationToken cancellationToken)
        {
            try
            {
                var stream = await this.ResponseMessage.Content.ReadAsStreamAsync();

                // The caller owns the returned wrapper and must dispose it. The token is not used
                // to obtain the stream; it is kept in the wrapper and checked before each later
                // read.
                return new ReadOnlyStreamWrapper(this, stream, cancellationToken);
            }
            catch (Exception x)
            {
                this.Metadata.Exception = x;

                throw new HttpChannelException(x.Message, x)
                {
                    ResponseMetadata = this.Metadata
                };
            }
        }

        public void EnsureSuccessStatusCode()
        {
            try
            {
                // A non-success status such as 404 throws here; that exception becomes
                // Metadata.Exception and the inner exception of the HttpChannelException.
                this.ResponseMessage.EnsureSuccessStatusCode();
            }
            catch (Exception x)
            {
                this.Metadata.Exception = x;

                throw new HttpChannelException(x.Message, x)
                {
                    ResponseMetadata = this.Metadata
                };
            }
        }

        public void MarkAsFailed(Exception error)
        {
            Check.NotNull(error, nameof(error));

            // The read members above overwrite Exception without this check, so calling this after
            // a failed read, for example after ReadAsJson threw, raises InvalidOperationException
            // instead of replacing the recorded error.
            if (this.Metadata.Exception != null)
            {
                throw new InvalidOperationException(
                    "Response has already been marked as failed.");
            }

            this.Metadata.Exception = error;
        }

        public void Dispose()
        {
            // Only the message is released; Metadata stays valid for the caller and for any
            // exception already thrown.
            this.ResponseMessage?.Dispose();
        }
    }
}
