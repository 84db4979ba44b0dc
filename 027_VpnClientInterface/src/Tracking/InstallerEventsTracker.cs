/*
 * Replays events stored as lines in a fixed-name file in the temp folder. Each line is Base64 of
 * UTF-8 JSON holding an "event" name and a "payload" dictionary, which are handed to the event
 * tracker. Undecodable lines are logged and skipped. The file is deleted after a complete read,
 * while an I/O or permission failure leaves it for the next call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using Foundation.Annotations;
using NLog;
using System.IO;
using System.Collections.Generic;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using Newtonsoft.Json;

namespace Vpn.Client.Interface.Tracking
{
    public sealed class InstallerEventsTracker
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private const string StorageFileName = @"velbelor.installer.events.raw";
        private readonly IEventTracker _eventTracker;

        public InstallerEventsTracker([NotNull] IEventTracker eventTracker)
        {
            Check.NotNull(eventTracker, nameof(eventTracker));

            _eventTracker = eventTracker;
        }

        public async Task TrackAllFromStorageAsync()
        {
            var storageFilePath = Path.Combine(Path.GetTempPath(), StorageFileName);

            try
            {
                if (!File.Exists(storageFilePath))
                {
                    return;
                }

                // useAsync is true, so ReadLineAsync uses asynchronous file I/O. FileShare.Read
                // lets others read the file but not write to it during the pass.
                using (var stream = new FileStream(storageFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true))
                using (var reader = new StreamReader(stream))
                {
                    string line;

                    while ((line = await reader.ReadLineAsync()) != null)
                    {
                        // This is declared outside the try so the handlers can log it. It stays
                        // null when the line is not valid Base64.
                        string text = null;

                        // Each line is handled on its own: a decoding or JSON error is logged and
                        // the loop moves on to the next line.
                        try
                        {
                            var bytes = Convert.FromBase64String(line);
                            text = Encoding.UTF8.GetString(bytes);

                            Track(text);
                        }
                        catch (FormatException e)
                        {
                            Logger.Error(e, @"The file {0} contains the invalid format line: {1}", storageFilePath, text);
                        }
                        catch (DecoderFallbackException e)
                        {
                            Logger.Error(e, @"The file {0} contains the undecrypted line: {1}", storageFilePath, text);
                        }
                        catch (JsonException e)
                        {
                            Logger.Error(e, @"The file {0} contains the invalid json line: {1}", storageFilePath, text);
                        }
                    }
                }

                // This is reached only after every line was read, and it removes the file so the
                // same events are not tracked again on a later call.
                File.Delete(storageFilePath);
            }
            catch (IOException e)
            {
                // Covers open, read and delete failures. The file is kept, and the next call reads
                // it again from the start.
                Logger.Error(e, "Failed to read or delete file {0}", storageFilePath);
            }
            catch (UnauthorizedAccessException e)
            {
                Logger.Error(e, CultureInfo.InvariantCulture, @"{0}: Failed to process installer events due to permissions issues.", nameof(TrackAllFromStorageAsync));
            }
        }

        /// <summary>
        /// Checks one decoded JSON object before tracking it. It needs a non-empty string under
        /// "event" and a "payload" value that is an IReadOnlyDictionary. Any missing or wrongly
        /// typed part logs a warning and drops the event.
        /// </summary>
        private void Track([NotNull] string json)
        {
            var raw = JsonConvert.DeserializeObject<Dictionary<string, object>>(json,
                new DictionaryFromJsonConverter());

            if (raw == null || !raw.TryGetValue(@"event", out var @event))
            {
                Logger.Warn(CultureInfo.InvariantCulture, "No event name in the installer event: {0}", json);

                return;
            }

            // A name that is not a string, such as a number, becomes null through "as" and is
            // rejected like an empty one.
            var eventName = @event as string;

            if (string.IsNullOrEmpty(eventName))
            {
                Logger.Warn(CultureInfo.InvariantCulture, "Empty event name in the installer event: {0}", json);

                return;
            }

            if (!raw.TryGetValue(@"payload", out var payload))
            {
                Logger.Warn(CultureInfo.InvariantCulture, "No payload in the installer event: {0}", json);

                return;
            }

            var payloadDictionary = payload as IReadOnlyDictionary<string, object>;
            if (payloadDictionary == null)
            {
                Logger.Warn(CultureInfo.InvariantCulture, "Empty payload in the installer event: {0}", json);

                return;
            }

            _eventTracker.Track(eventName, payloadDictionary);
        }
    }
}
