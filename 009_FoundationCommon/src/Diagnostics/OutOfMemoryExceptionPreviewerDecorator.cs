/*
 * Adds memory and thread figures for the current process to exception reports that involve an
 * out-of-memory condition, then passes the report on to the next previewer in the chain.
 * PreviewException calls EnhanceExceptionInfo, which uses PolicyPredicate to decide whether to act
 * and stores a details object in the exception info. It fills that object from the process memory
 * counters and the process entry, then from performance counters named by
 * PerformanceCounterAttribute on the details properties. The image name from the process entry is
 * the counter instance name, so the counter step depends on the entry query succeeding.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Extensions;
using Foundation.Common.Process;
using Foundation.Common.Rx;
using Foundation.Common.Threading;
using NLog;
using LogManager = NLog.LogManager;

namespace Foundation.Common.Diagnostics
{
    public sealed class OutOfMemoryExceptionPreviewerDecorator : IExceptionPreviewer
    {
        #region Methods
        /// <summary>
        /// Selects the multi-instance "Process" category; FirstOrDefault below takes the first
        /// category that passes this test, or null when none does.
        /// </summary>
        internal static bool FilterCategory(PerformanceCounterCategory category)
        {
            return category.CategoryName == "Process" && category.CategoryType == PerformanceCounterCategoryType.MultiInstance;
        }

        internal static bool PolicyPredicate(ExceptionInfo exceptionInfo)
        {
            // Type patterns never match null, so a null or non-Exception object falls through to
            // false; a direct OutOfMemoryException matches without the Flatten search.
            switch (exceptionInfo.ExceptionObject)
            {
                case OutOfMemoryException _:
                    return true;

                case Exception loggedException:
                    return loggedException.Flatten().Any(e => e is OutOfMemoryException);
            }

            return false;
        }

        private static bool TryQueryProcessPerformanceCounters(string instanceName, [MaybeNullWhen(false)] out PerformanceCounter[] counters)
        {
            counters = null;

            // Best effort to work with the performance counters in an invariant culture
            using (Thread.CurrentThread.SetThreadCulture(CultureInfo.InvariantCulture))
            {
                try
                {
                    PerformanceCounterCategory category = PerformanceCounterCategory
                    .GetCategories()
                    .FirstOrDefault(FilterCategory);

                    if (category == null)
                    {
                        return false;
                    }

                    if (!category.InstanceExists(instanceName))
                    {
                        return false;
                    }

                    counters = category.GetCounters(instanceName);
                    return true;
                }
                catch (InvalidOperationException exception)
                {
                    NLogger.Error(exception, "Failed to query performance counter category");
                }
                catch (Win32Exception exception)
                {
                    NLogger.Error(exception, "Failed to query performance counter category");
                }
                catch (Exception exception)
                {
                    // Unexpected exceptions are also reported through the exception policy, while
                    // the two expected kinds above are only logged; all three paths end in a false
                    // return with counters still null.
                    ExceptionPolicy.ReportException(exception);
                    NLogger.Error(exception, "Failed to query performance counter category");
                }
                return false;
            }
        }

        private static void EnhanceExceptionInfo(ExceptionInfo exceptionInfo)
        {
            if (!PolicyPredicate(exceptionInfo))
            {
                return;
            }

            // The details are attached before any query runs, so a failed query leaves its fields
            // unset instead of dropping the entry; the key is the class name.
            var details = DataContract.Create<IOutOfMemoryExceptionDetails>();
            exceptionInfo[nameof(OutOfMemoryExceptionPreviewerDecorator)] = details;

            string? imageName = null;

            // Private memory comes from PrivateUsage and virtual memory from PagefileUsage; when
            // the query fails, these fields stay unset.
            if (ProcessInformation.TryQueryCurrentProcessMemoryCounters(out ProcessMemoryCounters counters))
            {
                details.WorkingSet = counters.WorkingSetSize;
                details.PrivateMemory = counters.PrivateUsage;
                details.VirtualMemory = counters.PagefileUsage;
            }

            if (ProcessExtensions.TryGetCurrentProcessEntry(out ProcessEntry processEntry))
            {
                imageName = processEntry.FileName;
                details.ThreadsCount = processEntry.ThreadCount;
            }

            // Without an image name from the process entry there is no instance to look up, so the
            // performance counter step is skipped.
            if (imageName is not null
                && TryQueryProcessPerformanceCounters(imageName, out PerformanceCounter[]? perfCounters))
            {
                // Every counter in the array is passed to Disposable.Create inside a using, which
                // ties their cleanup to the end of this block.
                using (Disposable.Create(perfCounters.OfType<IDisposable>()))
                {
                    // GetProperties on an interface returns only the properties it declares
                    // itself; a property with no non-blank counter name, or whose counter is
                    // absent, keeps its current value.
                    foreach (PropertyInfo property in typeof(IOutOfMemoryExceptionDetails).GetProperties())
                    {
                        var performanceCounterName = property.GetCustomAttribute<PerformanceCounterAttribute>(inherit: true)?.Name;

                        if (string.IsNullOrWhiteSpace(performanceCounterName))
                        {
                            continue;
                        }

                        PerformanceCounter? counter = perfCounters.FirstOrDefault(c => c.CounterName == performanceCounterName);
                        if (counter is null)
                        {
                            continue;
                        }

                        // RawValue is a long, so any property carrying the attribute needs a type
                        // that can take a boxed long; a property already filled above would be
                        // overwritten here.
                        long value = counter.RawValue;
                        property.SetValue(details, value);
                    }
                }
            }
        }
        #endregion

        #region Singleton
        private static readonly NLog.Logger NLogger = LogManager.GetCurrentClassLogger();
        #endregion

        #region Constructors
        public OutOfMemoryExceptionPreviewerDecorator(IExceptionPreviewer nextPreviewer)
        {
            NextPreviewer = Check.NotNull(nextPreviewer, nameof(nextPreviewer));
        }
        #endregion

        #region Properties
        private IExceptionPreviewer NextPreviewer { get; }
        #endregion

        #region IExceptionPreviewer Members
        public void PreviewException(PreviewExceptionEventArgs args)
        {
            Check.NotNull(args, nameof(args));

            // A cancelled preview stops here, so neither this decorator nor any later previewer in
            // the chain sees the exception.
            if (args.Cancel)
            {
                return;
            }

            EnhanceExceptionInfo(args.Info);

            NextPreviewer.PreviewException(args);
        }
        #endregion
    }
}
