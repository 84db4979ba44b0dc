using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using Foundation.Annotations;

namespace Foundation.Extensions
{
    /// <summary>
    /// Extensions to <see cref="WebRequest"/> and the WebResponse hierarchy
    /// </summary>
    public static class WebRequestExtensions
    {
        /// <summary>
        /// Sets the timeout of the given request
        /// </summary>
        public static WebRequest WithTimeout([NotNull] this WebRequest request, TimeSpan timeout)
        {
            Check.NotNull(request, nameof(request));

            // The value is truncated to whole milliseconds; a span beyond int range overflows the
            // cast.
            request.Timeout = (int)timeout.TotalMilliseconds;
            return request;
        }

        /// <summary>
        /// Downloads into the given filename, supporting resume by setting the content offset on the given request
        /// </summary>
        /// <param name="request"><see cref="WebRequest"/> to obtain the download from</param>
        /// <param name="fileName">FileName to write content to</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/> to manage the cancellation of this task.</param>
        /// <returns><see cref="Task"/> to await</returns>
        public static async Task ResumeDownloadFile([NotNull] this WebRequest request, string fileName, CancellationToken cancellationToken)
        {
            Check.NotNull(request, nameof(request));

            var fi = new FileInfo(fileName);
            // Without an existing file, or for any other request type, the download starts from
            // zero and overwrites the file.
            var mode = FileMode.Create;
            if (fi.Exists)
                switch (request)
                {
                    case HttpWebRequest httpRequest:
                        mode = FileMode.Append;
                        // For HTTP the request asks for bytes from the current local length
                        // onward, and the file is opened for append so the new bytes continue it.
                        httpRequest.AddRange(fi.Length);
                        break;

                    case FtpWebRequest ftpRequest:
                        mode = FileMode.Append;
                        // The FTP offset is set together with the download method. Both must be
                        // set before the response is requested.
                        ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                        ftpRequest.ContentOffset = fi.Length;
                        break;
                }

            try
            {
                // The file is opened once the response has arrived. A full-content answer to a
                // range request replaces the partial file instead of extending it.
                using var response = await request.GetResponseAsync(cancellationToken).ConfigureAwait(false);
                if (response is HttpWebResponse { StatusCode: HttpStatusCode.OK })
                    mode = FileMode.Create;
                using var outputStream = new FileStream(fileName, mode, FileAccess.Write, FileShare.Write, bufferSize: 4096, useAsync: true);
                using var input = response.GetResponseStream();

                // A null response stream writes nothing and is not treated as an error.
                if (input != null)
                {
                    await input.CopyToAsync(outputStream, bufferSize: 4096, cancellationToken).ConfigureAwait(false);
                    await outputStream.FlushAsync(cancellationToken).ConfigureAwait(false);
                }
            }
            catch (WebException ex) when (IsFileNotFound(ex))
            {
                // Probably due to the fact the resume failed because the tracked file on the CDN was *replaced*.  We should:
                // 1. Delete the local broken file
                // 2. Raise an error so that the recovery logic higher up can requeue the URI to download and try again.
                FileExtensions.SafeDeleteFile(fileName);

                // The rethrow keeps the original WebException after the partial file is deleted,
                // so callers can tell a missing remote file apart from other failures.
                throw;
            }
        }

        /// <summary>
        /// Obtain the <see cref="WebResponse"/> to the given <paramref name="request"/>
        /// </summary>
        /// <param name="request"><see cref="WebRequest"/> to obtain the response from</param>
        /// <param name="cancellationToken">Optional <see cref="CancellationToken"/></param>
        /// <returns><see cref="Task{WebResponse}"/> representing the response to the given <paramref name="request"/></returns>
        public static async Task<WebResponse> GetResponseAsync([NotNull] this WebRequest request, CancellationToken cancellationToken)
        {
            Check.NotNull(request, nameof(request));

            // Cancelling aborts the request, which makes the pending call fail with a
            // WebException. Disposing the registration stops a later cancel from aborting a
            // completed request.
            using (cancellationToken.Register(request.Abort, false))

                try
                {
                    return await request.GetResponseAsync().ConfigureAwait(false);
                }
                catch (WebException ex) when (cancellationToken.IsCancellationRequested)
                {
                    // A WebException that arrives while cancellation is requested is reported as
                    // cancellation. Other WebExceptions propagate unchanged.
                    throw new OperationCanceledException(ex.Message, ex, cancellationToken);
                }
        }

        /// <remarks>
        /// Some methods mean file not found, but the inner exception is also set to file not found
        /// </remarks>
        private static bool IsFileNotFound(this WebException? ex)
            => ex?.Response is HttpWebResponse httpWebResponse && httpWebResponse.StatusCode == HttpStatusCode.NotFound
               || ex.TryUnwrapInnerException<FileNotFoundException>(out _);
    }
}
