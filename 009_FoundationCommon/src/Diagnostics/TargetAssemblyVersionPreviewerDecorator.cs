using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Extensions;

namespace Foundation.Common.Diagnostics
{
    /// <summary>
    /// Adds additional information about an exception's target assembly to the exception instance. 
    /// </summary>
    public sealed class TargetAssemblyVersionPreviewerDecorator : IExceptionPreviewer
    {
        // Stands for a module or location that cannot be told.
        private const string DefaultMemberName = "Unknown";

        #region Methods
        /// <summary>
        /// Enhance logged exceptions with a dictionary containing:
        /// 1) Producer module name.
        /// 2) The module location.
        /// 3) Whether the exception's producer module location was found.
        /// 4) The file version of the producer module if available.
        /// </summary>
        /// <param name="info">Logged exception's information</param>
        private static void EnhanceExceptionInfo(ExceptionInfo info)
        {
            // Attached first so the keyed entry exists with default values even when the exception
            // object is not an Exception.
            ITargetAssemblyDetails details = DataContract.Create<ITargetAssemblyDetails>();
            info[nameof(TargetAssemblyVersionPreviewerDecorator)] = details;

            Version assemblyVersion = AssemblyExtensions.UndefinedVersion;
            string handledFrom = DefaultMemberName;
            string assemblyLocation = DefaultMemberName;
            bool assemblyFound = false;

            // LIMITATION: The function will evaluate assembly version using the first stack frame of the exception.
            // Usually the code path indicates that an exception flows from a lower layer to a higher layer, but it is not always the case.
            // If the exceptions are intercepted and propagates further via some other exception types, the common language runtime cannot get the original call stack and the responsible module can be evaluated wrongly.
            if (info.ExceptionObject is Exception exception)
            {
                // Only the first dot-separated segment of Source is kept, for example
                // "Foundation.Common" becomes "Foundation"; a null or all-dot Source keeps the
                // default.
                handledFrom = exception.Source?.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? handledFrom;
                // TargetSite can be null, for example when the throwing method is unknown, leaving
                // location and version at their defaults.
                Type? declaringType = exception.TargetSite?.DeclaringType;
                if (declaringType != null)
                {
                    assemblyLocation = declaringType.Assembly.Location;
                    // Dynamic or in-memory assemblies may report a location that is not an
                    // existing file, so the version is read only when the file exists.
                    assemblyFound = File.Exists(assemblyLocation);
                    if (assemblyFound)
                    {
                        assemblyVersion = AssemblyName.GetAssemblyName(assemblyLocation).Version;
                    }
                }
            }
            details.HandledFrom = handledFrom;
            details.AssemblyLocation = assemblyLocation;
            details.AssemblyFound = assemblyFound;
            details.FileVersion = assemblyVersion.ToString();
        }
        #endregion

        #region Constructors
        public TargetAssemblyVersionPreviewerDecorator(IExceptionPreviewer nextPreviewer)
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

            if (args.Cancel)
            {
                return;
            }

            // Runs for every non-cancelled preview regardless of exception type.
            EnhanceExceptionInfo(args.Info);

            NextPreviewer.PreviewException(args);
        }
        #endregion
    }
}
