/*
 * Collects Measurement Protocol parameters as raw strings keyed by parameter and turns them into a
 * URL-encoded query string. The setters check each value's encoded byte length against the
 * parameter's length constraint. Build runs Validate first, then writes every pair as name=encoded
 * value joined by ampersands, and rejects any result over 8192 UTF-8 bytes. Subclasses can
 * override Validate to require more parameters for their hit type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using NLog;

namespace Foundation.Analytics.GA.Builder
{
	public abstract class HitBuilder
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Values are stored unencoded; they are encoded only when formatted for output and when
		/// their length is checked.
		/// </summary>
		private readonly Dictionary<MeasurementProtocolParameter, string> _parameters;

		protected HitBuilder()
		{
			_parameters = new Dictionary<MeasurementProtocolParameter, string>();
		}

		protected internal Dictionary<MeasurementProtocolParameter, string> Parameters
		{
			get { return _parameters; }
		}

		public string Build()
		{
			Validate();
			// The dictionary's enumeration order sets the parameter order in the output.
			var result = string.Join("&", Parameters.Select(FormatParameter));

			var length = Encoding.UTF8.GetByteCount(result);
			// The limit applies to the encoded string, so escaping counts toward it; for example,
			// "é" becomes "%c3%a9", which is six bytes rather than two.
			if (length > 8192)
			{
				throw new InvalidOperationException($"Payload exceeds 8Kb. Current value: {length} bytes, allowed: {8192} bytes.");
			}

			return result;
		}

		protected virtual void Validate()
		{
			MustContainParameter(MeasurementProtocolParameter.ProtocolVersion);
			MustContainParameter(MeasurementProtocolParameter.HitType);
			MustContainParameter(MeasurementProtocolParameter.TrackingID);
			// Either ClientID or UserID on its own is enough to pass this check.
			if (!Parameters.ContainsKey(MeasurementProtocolParameter.ClientID) && !Parameters.ContainsKey(MeasurementProtocolParameter.UserID))
			{
				throw new InvalidOperationException($"Either {MeasurementProtocolParameter.ClientID} or {MeasurementProtocolParameter.UserID} parameter is required.");
			}
		}

		protected void MustContainParameter(MeasurementProtocolParameter parameter)
		{
			if (!Parameters.ContainsKey(parameter))
			{
				throw new InvalidOperationException($"{parameter} parameter is required for this hit.");
			}
		}

		internal HitBuilder SetParameter(MeasurementProtocolParameter parameter, [NotNull] string value)
		{
			Check.NotNull(value, nameof(value));

			var lengthConstraint = parameter.GetLengthConstraint();
			// A constraint of zero or less means the value's length is not checked.
			if (lengthConstraint > 0)
			{
				var length = Encoding.UTF8.GetByteCount(Encode(value));
				if (length > lengthConstraint)
				{
					throw new ArgumentException($"Value exceedes maximum length. Value: {value}, Current length: {length} bytes, Maximum allowed: {lengthConstraint} bytes, For parameter: {parameter}.", nameof(value));
				}
			}

			// Setting the same parameter again replaces its earlier value.
			_parameters[parameter] = value;
			return this;
		}

		/// <summary>
		/// Value types are written in invariant form; a flag is written as 1 or 0.
		/// </summary>
		internal HitBuilder SetParameter<TValue>(MeasurementProtocolParameter parameter, TValue value) where TValue : struct
		{
			// Converting with the invariant culture keeps output independent of the current
			// culture, so a double 1.5 becomes "1.5" and true becomes "1".
			return SetParameter(parameter, value is bool flag ? (flag ? "1" : "0") : Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		private static string Encode(string e)
		{
			return HttpUtility.UrlEncode(e);
		}

		internal static string FormatParameter(KeyValuePair<MeasurementProtocolParameter, string> pair)
		{
			var (key, value) = pair;
			return $"{key.GetParameterName()}={Encode(value)}";
		}
	}
}
