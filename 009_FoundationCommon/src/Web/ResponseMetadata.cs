/*
 * Serializable record of one HTTP response's remote endpoint, request URI, status, exception,
 * duration and extra named properties. GetObjectData writes each value under its member name, and
 * the private constructor reads the same names back, so the two must change together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;

namespace Foundation.Common.Web
{
	[Serializable]
	public sealed class ResponseMetadata : ISerializable
	{
		private Dictionary<string, object> _properties;

		public ResponseMetadata()
		{
		}

		private ResponseMetadata(SerializationInfo info, StreamingContext context)
		{
			RemoteEndPoint = (IPEndPoint)info.GetValue(nameof(RemoteEndPoint), typeof(IPEndPoint));
			RequestUri = (Uri)info.GetValue(nameof(RequestUri), typeof(Uri));
			StatusCode = (HttpStatusCode?)info.GetValue(nameof(StatusCode), typeof(HttpStatusCode?));
			Exception = (Exception)info.GetValue(nameof(Exception), typeof(Exception));
			Duration = (TimeSpan)info.GetValue(nameof(Duration), typeof(TimeSpan));
			// Properties is saved under the member's name but restored straight into the backing
			// field, bypassing the lazy getter.
			_properties = (Dictionary<string, object>)info.GetValue(nameof(Properties), typeof(Dictionary<string, object>));
		}

		public IPEndPoint RemoteEndPoint
		{
			get;
			set;
		}

		public Uri RequestUri
		{
			get;
			set;
		}

		public HttpStatusCode? StatusCode
		{
			get;
			set;
		}

		public Exception Exception
		{
			get;
			set;
		}

		public TimeSpan Duration
		{
			get;
			set;
		}

		public IDictionary<string, object> Properties
		{
			// Created on first access with ordinal, case-sensitive keys.
			get { return _properties ?? (_properties = new Dictionary<string, object>(StringComparer.Ordinal)); }
		}

		public override string ToString()
		{
			// Doubled braces print literally, so a status of OK reads "StatusCode: {OK}". Only the
			// exception's type is shown, and Duration and Properties are left out.
			var txts = new[]
			{
				string.Format("{0}: {{{1}}}", nameof(RemoteEndPoint), RemoteEndPoint),
				string.Format("{0}: {{{1}}}", nameof(RequestUri), RequestUri),
				string.Format("{0}: {{{1}}}", nameof(StatusCode), StatusCode),
				string.Format("{0}: {{{1}}}", nameof(Exception), Exception?.GetType())
			};

			return string.Join(", ", txts);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(nameof(RemoteEndPoint), RemoteEndPoint);
			info.AddValue(nameof(RequestUri), RequestUri);
			info.AddValue(nameof(StatusCode), StatusCode);
			info.AddValue(nameof(Exception), Exception);
			info.AddValue(nameof(Duration), Duration);
			// Reading through Properties creates the dictionary if needed, so a serialized
			// instance always carries a dictionary, even if it is empty.
			info.AddValue(nameof(Properties), (Dictionary<string, object>)Properties);
		}
	}
}
