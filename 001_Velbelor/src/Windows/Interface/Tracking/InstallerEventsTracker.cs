/*
 * Replays events that an installer left in a temp file, where each line is Base64-encoded UTF-8
 * JSON, and forwards them to the injected IEventTracker as an event type plus a payload
 * dictionary. TrackAllFromStorageAsync reads the file line by line and passes each decoded text to
 * TrackEvent, which checks its shape before tracking it. Bad lines are logged and skipped, and the
 * file is deleted once every line has been read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using Foundation.Annotations;
using Newtonsoft.Json;
using NLog;

namespace Velbelor.Windows.Interface.Tracking
{
	public sealed class InstallerEventsTracker
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		private readonly IEventTracker _EventTracker;

		public InstallerEventsTracker([NotNull] IEventTracker eventTracker)
		{
			if (eventTracker == null) throw new ArgumentNullException("eventTracker");

			_EventTracker = eventTracker;
		}

		public async Task TrackAllFromStorageAsync()
		{
			// The file has a fixed name under the user's temp folder; when it is absent there is
			// nothing to replay and the method ends at once.
			var filePath = Path.Combine(Path.GetTempPath(), "Velbelor.Installer.Events");
			if (!File.Exists(filePath))
				return;

			try
			{
				using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true))
				using (var sr     = new StreamReader(stream))
				{
					// Lines are handled one at a time, so a malformed line costs only that event.
					// Exceptions other than the three caught below leave the loop and the method,
					// and the file then stays in place.
					for(string base64; (base64 = await sr.ReadLineAsync()) != null; )
					{
						string text = null;
						try
						{
							text     = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
							TrackEvent(text);
						}
						catch (FormatException e)
						{
							Logger.Error(e, "Invalid installer event, cannot convert base64 encoding. File={@File}, Event={@Event}", filePath, text);
						}
						catch (DecoderFallbackException e)
						{
							Logger.Error(e, "Invalid installer event, cannot decode Utf8 event. File={@File}, Event={@Event}", filePath, text);
						}
						catch (JsonException e)
						{
							Logger.Error(e, "Invalid installer event, cannot parse json. File={@File}, Event={@Event}", filePath, text);
						}
					}
				}

				// Deletion runs after the reader is disposed, so the file is no longer held open.
				// An IOException from reading or deleting is logged instead of thrown.
				File.Delete(filePath);
			}
			catch (IOException e)
			{
				Logger.Error(e, "Cannot delete events file, File={@File}", filePath);
			}
		}

		private void TrackEvent(string json)
		{
			var evt = JsonConvert.DeserializeObject<Dictionary<string, object>>(
				json,  
				new DictionaryFromJsonConverter());

			object eventType;
			// Each check below drops the event with a warning instead of throwing, so the caller
			// moves on to the next line. evt is null when the JSON text is the literal null.
			if (evt == null || !evt.TryGetValue("EventType", out eventType))
			{
				Logger.Warn(CultureInfo.InvariantCulture, "Event {@Event} doesn't have mandatory field EventType", json);
				return;
			}

			var eventTypeAsString = eventType as String;
			if (string.IsNullOrEmpty(eventTypeAsString))
			{
				Logger.Warn(CultureInfo.InvariantCulture, "EventType from event {@Event} is not a proper string", json);
				return;
			}

			object eventData;
			if (!evt.TryGetValue("Payload", out eventData))
			{
				Logger.Warn(CultureInfo.InvariantCulture, "Event {@Event} doesn't have mandatory field Payload", json);
				return;
			}

			var eventDataAsDictionary = eventData as IReadOnlyDictionary<string, object>;
			if (eventDataAsDictionary == null)
			{
				Logger.Warn(CultureInfo.InvariantCulture, "Event Payload from event {@Event} is not a proper json object", json);
				return;
			}

			_EventTracker.Track(eventTypeAsString, eventDataAsDictionary);
		}
	}
}
