/*
 * Finds which processes hold files open, using a Windows Restart Manager session. For a single
 * file, a fresh session is started, the file is registered, and the process list is read in two
 * calls: one for the count and one to fill an array. For a folder, the tree is walked with a
 * queue, the single-file lookup runs for each file, and per-file failures are collected apart from
 * the results. The caller owns the returned Process objects.
 */
namespace Foundation.Common;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Extensions;
using File = System.IO.File;
using Interop;

public static class RestartManager
{
    public static ICollection<System.Diagnostics.Process> GetWhoIsLockingFile(string file)
    {
        if (!File.Exists(file))
            throw new InvalidOperationException($"File does not exist: {file}");

        // A new GUID string gives every call its own session key.
        var key = Guid.NewGuid().ToString();

        var processes = new List<System.Diagnostics.Process>();

        var res = UnsafeNativeMethods.RmStartSession(out var handle, 0, key);
        if (res != 0)
            throw new InvalidOperationException("Failed to start session.");

        try
        {
            var pnProcInfoNeeded = 0u;

            var resources = new[] { file }; // Just checking on one resource.

            res = UnsafeNativeMethods.RmRegisterResources(handle, (uint)resources.Length, resources, 0, null, 0, null);

            if (res != 0)
            {
                throw new InvalidOperationException("Could not register resource.");
            }

            //Note: there's a race condition here -- the first call to RmGetList() returns
            //      the total number of process. However, when we call RmGetList() again to get
            //      the actual processes this number may have increased.
            res = UnsafeNativeMethods.RmGetList(handle, out var pnProcInfo, ref pnProcInfoNeeded, null, out _);

            // The first call passes no array, so any locking process yields ERROR_MORE_DATA with
            // the count in pnProcInfo; a result of 0 means no locks, and an empty list is
            // returned.
            if (res == 234)
            {
                // Create an array to store the process results
                var processInfo = new UnsafeNativeMethods.RestartManagerProcessInfo[pnProcInfo];
                // The ref argument carries the array capacity in; after the second call it holds
                // the number of entries filled, which bounds the loop.
                pnProcInfoNeeded = pnProcInfo;

                // Get the list
                res = UnsafeNativeMethods.RmGetList(handle, out pnProcInfo, ref pnProcInfoNeeded, processInfo, out _);

                if (res == 0)
                {
                    for (var i = 0; i < pnProcInfoNeeded; i++)
                    {
                        try
                        {
                            processes.Add(System.Diagnostics.Process.GetProcessById(processInfo[i].Process.ProcessId));
                        }
                        catch (ArgumentException)
                        {
                            /* catch the error -- in case the process is no longer running */
                        }
                    }
                }
                else
                {
                    throw new InvalidOperationException("Could not list processes locking resource. Failed to get size of result.");
                }
            }
            else if (res != 0)
            {
                throw new InvalidOperationException("Could not list processes locking resource.");
            }
        }
        finally
        {
            // The session is ended on every path, including when a registration or listing step
            // throws.
            UnsafeNativeMethods.RmEndSession(handle);
        }

        return processes;
    }

    /// <summary>
    /// Returns only files with at least one locking process; an InvalidOperationException for a
    /// file is recorded in errors with its path instead of stopping the walk.
    /// </summary>
    public static ICollection<(string filePath, ICollection<System.Diagnostics.Process> processes)> GetWhoIsLockingFolder(string folder, out ICollection<(string filePath, Exception exception)> errors)
    {
        if (!Directory.Exists(folder))
            throw new InvalidOperationException($"Directory does not exist: {folder}");

        var locks = new List<(string filePath, ICollection<System.Diagnostics.Process> processes)>();
        errors = new List<(string filePath, Exception exception)>();

        // A queue walks the tree breadth-first without recursion; directories enqueue their
        // entries and files are checked as they come out.
        var queue = new Queue<string>();

        queue.Enqueue(folder);

        try
        {
            while (queue.Count > 0)
            {
                var path = queue.Dequeue();

                bool isDirectory;
                try
                {
                    isDirectory = File.GetAttributes(path).HasFlags(FileAttributes.Directory);
                }
                catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
                {
                    // The entry was deleted between being listed and being checked, so it is
                    // skipped.
                    continue;
                }

                if (isDirectory)
                {
                    try
                    {
                        foreach (var p in Directory.EnumerateFileSystemEntries(path))
                        {
                            queue.Enqueue(p);
                        }
                    }
                    catch (DirectoryNotFoundException)
                    {
                        // ignore, happens when symlink is locked
                    }
                }
                else
                {
                    try
                    {
                        var processes = GetWhoIsLockingFile(path);
                        if (processes.Any())
                        {
                            locks.Add((path, processes));
                        }
                    }
                    catch (InvalidOperationException error)
                    {
                        errors.Add((path, error));
                    }
                }
            }
        }
        catch
        {
            // On any other exception the caller never receives the gathered Process objects, so
            // they are disposed here before rethrowing.
            foreach (var item in locks.SelectMany(p =>
                         p.processes))
            {
                item.Dispose();
            }
            throw;
        }

        return locks;
    }
}
