/*
 * Extension methods for WebRequest that set a timeout, make getting a response cancellable, and
 * download to a file that continues from the bytes already on disk. The download picks append or
 * create mode from the local file and the request type, and asks the server for only the missing
 * bytes. It then gets the response through the cancellable method and copies the body into the
 * file. A not-found failure removes the local file before the exception propagates.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

// ReSharper disable once CheckNamespace
namespace Foundation.Common.Extensions
{
    public static class WebRequestExtensions
    {
        public static WebRequest WithTimeout(this WebRequest request, TimeSpan timeout)
        {
            Check.NotNull(request, nameof(request));
            // The timeout becomes whole milliseconds, so 30 seconds gives 30000 and any fraction
            // of a millisecond is truncated.
            request.Timeout = (int)timeout.TotalMilliseconds;
            return request;
        }

        public static async Task ResumeDownloadFile(this WebRequest request, string fileName,
            CancellationToken cancellationToken)
        {
            Check.NotNull(request, nameof(request));

            var file = new FileInfo(fileName);
            // Create truncates any existing file, so request types other than HTTP and FTP always
            // restart from zero.
            var fileMode = FileMode.Create;
            if (file.Exists)
            {
                if (request is HttpWebRequest httpRequest)
                {
                    fileMode = FileMode.Append;
                    // A 1000-byte partial file requests bytes 1000 onward, which are then appended
                    // after the existing 1000 bytes.
                    httpRequest.AddRange(file.Length);
                }
                else if (request is FtpWebRequest ftpRequest)
                {
                    fileMode = FileMode.Append;
                    // For FTP, resuming switches the method to DownloadFile and sets ContentOffset
                    // to the local length; any method set by the caller is replaced.
                    ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                    ftpRequest.ContentOffset = file.Length;
                }
            }

            try
            {
                using (var response = await request.GetResponseAsync(cancellationToken).ConfigureAwait(false))
                {
                    // A server that ignores the range sends the whole body, so the file starts over.
                    if (fileMode == FileMode.Append && response is HttpWebResponse httpResponse &&
                        httpResponse.StatusCode != HttpStatusCode.PartialContent)
                    {
                        // FTP responses are not HttpWebResponse, so they keep Append regardless of
                        // status.
                        fileMode = FileMode.Create;
                    }

                    // The last argument enables asynchronous I/O for the awaited copy and flush.
                    using (var fs = new FileStream(fileName, fileMode, FileAccess.Write, FileShare.Write, 4096, true))
                    {
                        using (var responseStream = response.GetResponseStream())
                        {
                            // With no stream nothing is written, yet a file opened in Create mode
                            // has still been truncated.
                            if (responseStream != null)
                            {
                                await responseStream
                                    .CopyToAsync(fs, 4096, cancellationToken)
                                    .ConfigureAwait(false);
                                await fs.FlushAsync(cancellationToken).ConfigureAwait(false);
                            }
                        }
                    }
                }
            }
            catch (WebException ex) when (ex.IsFileNotExistError())
            {
                // Other failures, including cancellation, leave the partial file in place for a
                // later resume.
                FileExtensions.SafeDeleteFile(fileName);
                throw;
            }
        }

        public static async Task<WebResponse> GetResponseAsync(this WebRequest request,
            CancellationToken cancellationToken)
        {
            Check.NotNull(request, nameof(request));

            // Cancelling aborts the pending request, which surfaces as a WebException; disposing
            // the registration stops later cancels from reaching the request.
            using (cancellationToken.Register(request.Abort))
            {
                try
                {
                    var response = await request.GetResponseAsync().ConfigureAwait(false);
                    return response;
                }
                catch (WebException requestError)
                {
                    // This tells an abort caused by cancellation apart from a real network
                    // failure; anything else is rethrown unchanged.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException(requestError.Message, requestError, cancellationToken);
                    }

                    throw;
                }
            }
        }

        private static bool IsFileNotExistError(this WebException exception)
        {
            if (exception.Response is HttpWebResponse httpResponse)
            {
                if (httpResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    return true;
                }
            }

            // Failures that are not HTTP 404 still count as not-found when a FileNotFoundException
            // is found among the inner exceptions.
            if (exception.TryUnwrapInnerException<FileNotFoundException>(out _))
            {
                return true;
            }

            return false;
        }
    }
}
