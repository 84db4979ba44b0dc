// ReSharper disable InconsistentNaming
#pragma warning disable SA1201

namespace Foundation.Common.Device
{
	using System.Diagnostics.CodeAnalysis;

	using Foundation.Annotations;
	using Foundation.Common.Interop;

	/// <summary>
	/// Contains information of a device driver.
	/// </summary>
	public sealed class DeviceInfo
	{
		public string Service { get; internal set; }

		public string DriverDescription { get; internal set; }

		public string DriverProvider { get; internal set; }

		public string DriverInfPath { get; internal set; }

		/// <summary>
		/// Set only when DriverInfPath is non-null, from a driver store lookup on that INF; stays
		/// null otherwise or if the lookup fails.
		/// </summary>
		public string DriverStoreInfPath { get; internal set; }

		public bool HasProblem { get; internal set; }

		/// <summary>
		/// Null when the property cannot be read, whereas HasProblem falls back to false.
		/// </summary>
		public long? ProblemCode { get; internal set; }

		public long? DevNodeStatus { get; internal set; }

		public string DriverProblemDesc { get; internal set; }

		/// <inheritdoc />
		public override string ToString()
		{
			// Shows exactly the two paths the INF comparer treats as identity.
			return "Inf: " + this.DriverInfPath + ", StoreInf: " + this.DriverStoreInfPath;
		}
	}
}
