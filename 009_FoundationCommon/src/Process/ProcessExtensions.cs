using System.Collections.Generic;
using Foundation.Common.Interop;

namespace Foundation.Common.Process
{
	/// <summary>
	/// A process as the system's process snapshot lists it.
	/// </summary>
	public readonly struct ProcessEntry
	{
		public ProcessEntry(int id, int parentId, string fileName, int threadCount)
		{
			Id = id;
			ParentId = parentId;
			FileName = fileName;
			ThreadCount = threadCount;
		}

		public int Id { get; }
		public int ParentId { get; }
		public string FileName { get; }
		public int ThreadCount { get; }
	}

	public static class ProcessExtensions
	{
		/// <summary>
		/// The current process first, then its parent, the parent's parent, and so on.
		/// </summary>
		public static IEnumerable<ProcessEntry> EnumerateCurrentProcessTree()
		{
			var entries = new Dictionary<int, ProcessEntry>();
			foreach (var entry in EnumerateProcesses())
				entries[entry.Id] = entry;

			var id = System.Diagnostics.Process.GetCurrentProcess().Id;
			// A visited set ends the walk where parent ids loop back (ids are reused).
			var visited = new HashSet<int>();
			while (entries.TryGetValue(id, out var current) && visited.Add(id))
			{
				yield return current;
				id = current.ParentId;
			}
		}

		public static bool TryGetCurrentProcessEntry(out ProcessEntry entry)
		{
			var id = System.Diagnostics.Process.GetCurrentProcess().Id;
			foreach (var candidate in EnumerateProcesses())
			{
				if (candidate.Id == id)
				{
					entry = candidate;
					return true;
				}
			}

			entry = default;
			return false;
		}

		private static IEnumerable<ProcessEntry> EnumerateProcesses()
		{
			using (var snapshot = UnsafeNativeMethods.CreateToolhelp32Snapshot(UnsafeNativeMethods.TH32CS_SNAPPROCESS, 0))
			{
				if (snapshot.IsInvalid)
					yield break;

				var raw = UnsafeNativeMethods.PROCESSENTRY32.Create();
				for (var ok = UnsafeNativeMethods.Process32First(snapshot, ref raw); ok; ok = UnsafeNativeMethods.Process32Next(snapshot, ref raw))
					yield return new ProcessEntry((int)raw.th32ProcessID, (int)raw.th32ParentProcessID, raw.szExeFile, (int)raw.cntThreads);
			}
		}
	}
}
