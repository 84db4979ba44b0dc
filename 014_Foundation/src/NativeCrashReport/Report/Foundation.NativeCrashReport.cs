/*
 * Turns a Windows minidump into a crash record and then into a flat field map for reporting.
 * ToReportData copies the dump's exception details, formats the addresses and the code with the
 * invariant culture, gives each record a fresh random guid and leaves ReportFile unset.
 * BuildReportFieldsAsync reads ReportFile to hash it, so that file must be assigned first, and
 * Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Foundation.Common.Extensions;

namespace Foundation.NativeCrashReport.Report {
	internal sealed record ReportData : IDisposable {
		/// <summary>
		/// Shared default instance whose strings and ReportFile are null and whose CrashGuid is the
		/// empty guid.
		/// </summary>
		public static readonly ReportData Empty = new ReportData();
		public string ImageName { get; init; }
		public string ExceptionAddress { get; init; }
		public string ExceptionModule { get; init; }
		public string ExceptionModuleBase { get; init; }
		public string ExceptionModuleVersion { get; init; }
		public long ExceptionType { get; init; }
		public string ExceptionCode { get; init; }
		public Guid CrashGuid { get; init; } = Guid.Empty;
		/// <summary>
		/// Computed from CrashGuid on every read, so records with equal guids get equal names.
		/// </summary>
		public string Name {
			get {
				return CrashGuid.ToString(Reports.NameFormat);
			}
		}
		public FileInfo ReportFile { get; init; }
		public void Dispose() {
			ReportFile.SafeDeleteFile();
		}
	}
	internal static class ReportDataExtensions {
		public static async Task<IReadOnlyDictionary<string, object>> BuildReportFieldsAsync(this ReportData report) {
			// The object cast compares by reference and skips the record's generated equality
			// operator, so a null report yields an empty map without touching any file.
			if ((object)report == null) {
				return ImmutableDictionary<string, object>.Empty;
			}
			// Hashes the whole file with SHA256 before the map is built; ConfigureAwait(false)
			// means the rest need not resume on the caller's context.
			string reportHash = await report.ReportFile.ComputeHashStringAsync<SHA256>().ConfigureAwait(false);
			return new Dictionary<string, object> {
				{
					"exceptionAddress",
					report.ExceptionAddress
				},
				{
					"exceptionModule",
					report.ExceptionModule
				},
				{
					"exceptionModuleBase",
					report.ExceptionModuleBase
				},
				{
					"exceptionModuleVersion",
					report.ExceptionModuleVersion
				},
				{
					"exceptionCode",
					report.ExceptionCode
				},
				{
					"exceptionType",
					report.ExceptionType
				},
				{
					"guestMode",
					report.ImageName
				},
				{
					"imageName",
					report.ImageName
				},
				{
					"reportHash",
					reportHash
				}
			}.ToImmutableDictionary();
		}
		public static ReportData ToReportData(this WindowsMinidump miniDump, string moduleName) {
			// Address, module base and code become formatted strings here, while ExceptionType
			// stays numeric.
			return new ReportData {
				CrashGuid = Guid.NewGuid(),
				ImageName = moduleName,
				ExceptionAddress = miniDump.ExceptionAddress.ToString(Reports.AddressFormat, CultureInfo.InvariantCulture),
				ExceptionModule = miniDump.ExceptionModule,
				ExceptionModuleBase = miniDump.ExceptionModuleBase.ToString(Reports.AddressFormat, CultureInfo.InvariantCulture),
				ExceptionModuleVersion = miniDump.ExceptionModuleVersion,
				ExceptionType = miniDump.ExceptionType,
				ExceptionCode = miniDump.ExceptionCode.ToString(Reports.AddressFormat, CultureInfo.InvariantCulture)
			};
		}
	}
}
