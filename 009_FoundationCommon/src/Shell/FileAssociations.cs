/*
 * Finds the command registered to open a protocol or file association and splits it into
 * executable, command line and parameters. In an interactive session the lookup goes through
 * TryQueryAssociationString. Otherwise the code impersonates the session user to get their name,
 * loads that user's profile and walks the registry hive of that profile. The registry walk first
 * follows ProgId redirects until none applies, then reads the shell\open\command default value,
 * checking the user's hive before HKEY_LOCAL_MACHINE at each step. The Try methods here report
 * failure by returning false with their out values set to null, and they log failed Win32 calls
 * and key-read exceptions.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Foundation.Common.Extensions;
using Foundation.Common.Interop;
using Foundation.Common.Process;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using NLog;
using static Foundation.Common.Interop.UnsafeNativeMethods;

namespace Foundation.Common.Shell
{
    public static partial class FileAssociations
    {
        private static readonly ILogger GetCurrentClassLogger;

        static FileAssociations()
        {
            GetCurrentClassLogger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Rejects an empty protocol before any lookup. The flags reach only the interactive path,
        /// because the registry path never receives them.
        /// </summary>
        public static bool TryQueryAssociationHandler(string protocol, out string executable, out string commandLine, out string parameters)
        {
            Annotations.Check.NotEmpty(protocol, nameof(protocol));

            return TryQueryAssociationHandler(AssociationFlags.NoTruncate | AssociationFlags.NoFixups | AssociationFlags.InitIgnoreUnknown, protocol, out executable, out commandLine, out parameters);
        }

        private static bool TryQueryAssociationHandler(AssociationFlags flags, string protocol, out string executable, out string commandLine, out string parameters)
        {
            string command;

            // A process without an interactive desktop does not use the shell query, so the
            // command is read from the session user's loaded profile instead.
            if (Environment.UserInteractive)
            {
                if (!TryQueryAssociationString(flags, AssociationString.Command, protocol, out command))
                {
                    // The assignment chain sets all three outputs to null, and comparing that null
                    // with null then yields false, so this one line both clears the outputs and
                    // reports failure; the same pattern recurs below.
                    return (executable = commandLine = (parameters = default(string))) != null;
                }
            }
            else
            {
                if (!TryQueryAssociationStringFromRegistry(protocol, out command))
                {
                    return (executable = commandLine = (parameters = default(string))) != null;
                }
            }

            // The raw command, typically a quoted executable path followed by arguments, is split
            // by TryParseCommand, and a failure there also clears all three outputs.
            if (!TryParseCommand(command, out executable, out commandLine, out parameters))
            {
                return (executable = commandLine = (parameters = default(string))) != null;
            }

            return true;
        }

        /// <summary>
        /// Reads the association from the registry of the user in the current session. It gets that
        /// user's token, learns their name under impersonation and loads their profile so that its
        /// hive root is available as profileInfo.Profile. It then reads through that hive and
        /// unloads the profile in the finally block, whether or not the read succeeded.
        /// </summary>
        private static bool TryQueryAssociationStringFromRegistry(string association, out string value)
        {
            var token = ImpersonalizationHelper.GetSessionUserToken();
            string userName;
            if (!TryGetUserName(token, out userName))
            {
                value = null;
                return false;
            }

            // LoadUserProfile needs Size set to the structure's marshalled size to accept it. NoUI
            // keeps the call from showing any dialog.
            var profileInfo = new ProfileInfo
            {
                Size = Marshal.SizeOf(typeof(ProfileInfo)),
                Flags = ProfileInfoFlags.NoUI,
                UserName = userName
            };

            // The method returns before the try block on failure, so UnloadUserProfile runs only
            // after a successful load.
            if (!LoadUserProfile(token, ref profileInfo))
            {
                var error = (Win32Error)Marshal.GetLastWin32Error();
                GetCurrentClassLogger.Error(CultureInfo.InvariantCulture, "Failed to load user profile for {0}; {{ error = {1} }}", "session user", error);

                value = null;
                return false;
            }

            try
            {
                // After loading, Profile holds the handle to the root of the user's hive, which
                // plays the part of that user's HKEY_CURRENT_USER.
                var profileHandle = profileInfo.Profile;
                if (profileHandle == IntPtr.Zero)
                {
                    GetCurrentClassLogger.Error(CultureInfo.InvariantCulture, "Profile was not loaded for {0}", "session user");
                    value = null;
                    return false;
                }

                // The handle is passed with ownsHandle false, so disposing the SafeRegistryHandle
                // and the RegistryKey does not close the hive handle that UnloadUserProfile
                // receives afterwards.
                using (var safeHandle = new SafeRegistryHandle(profileHandle, false))
                {
                    using (var currentKey = RegistryKey.FromHandle(safeHandle))
                    {
                        return TryReadFromRegistry(currentKey, association, out value);
                    }
                }
            }
            finally
            {
                // This runs after the using blocks have released their wrappers. It also runs on
                // the early return taken when Profile is zero.
                if (!UnloadUserProfile(token, profileInfo.Profile))
                {
                    var error = (Win32Error)Marshal.GetLastWin32Error();
                    GetCurrentClassLogger.Error(CultureInfo.InvariantCulture, "Failed to unload user profile for {0}; {{ error = {1} }}", "session user", error);
                }
            }
        }

        /// <summary>
        /// GetUserName reports the account of the calling thread, so the thread first impersonates
        /// the token's user and the finally block reverts it. The name is read in two calls: one
        /// with a null buffer to learn the size, and one to fill the buffer.
        /// </summary>
        private static bool TryGetUserName(IntPtr token, out string userName)
        {
            if (!ImpersonateLoggedOnUser(token))
            {
                var error = (Win32Error)Marshal.GetLastWin32Error();
                GetCurrentClassLogger.Error(CultureInfo.InvariantCulture, "Failed to impersonate {0}; {{ error = {1} }}", "session user", error);
                userName = null;
                return false;
            }

            try
            {
                int singleByteCount = 0;
                // With a null buffer and a count of zero the call is expected to fail with
                // ERROR_INSUFFICIENT_BUFFER and write the needed length into singleByteCount. Any
                // other error, or an unexpected success, ends with false.
                if (!GetUserName(null, ref singleByteCount))
                {
                    var error = (Win32Error)Marshal.GetLastWin32Error();
                    if (error != Win32Error.ERROR_INSUFFICIENT_BUFFER)
                    {
                        GetCurrentClassLogger.Error(CultureInfo.InvariantCulture, "Failed to get required buffer size for user-name of {0}; {{ error = {1} }}", "session user", error);
                        userName = null;
                        return false;
                    }
                }
                else
                {
                    GetCurrentClassLogger.Error(CultureInfo.InvariantCulture, "Failed to get required buffer size for user-name of {0}", "session user");
                    userName = null;
                    return false;
                }

                // The buffer capacity is the length reported by the first call. The same count is
                // passed again so the second call knows how much room it has.
                var sb = new StringBuilder(singleByteCount);
                if (!GetUserName(sb, ref singleByteCount))
                {
                    var error = (Win32Error)Marshal.GetLastWin32Error();
                    GetCurrentClassLogger.Error(CultureInfo.InvariantCulture, "Failed to get required buffer size for user-name of {0}; {{ error = {1} }}", "session user", error);
                    userName = null;
                    return false;
                }

                userName = sb.ToString();
                return true;
            }
            finally
            {
                // Reverting in finally returns the thread to the process identity even when a name
                // lookup fails. A failed revert is only logged and does not change the result.
                if (!RevertToSelf())
                {
                    var error = (Win32Error)Marshal.GetLastWin32Error();
                    GetCurrentClassLogger.Error(CultureInfo.InvariantCulture, "Failed to revert to self from {0}; {{ error = {1} }}", "session user", error);
                }
            }
        }

        /// <summary>
        /// Follows redirects from one association name to another until TryReadProgIdRedirect finds
        /// none, then reads the open command of the last name reached. For example, if the default
        /// value of Software\Classes\a is b and Software\Classes\b has a default value of its own,
        /// a becomes b and the loop repeats from b.
        /// </summary>
        private static bool TryReadFromRegistry(RegistryKey root, string association, out string value)
        {
            while (TryReadProgIdRedirect(root, association, out var targetProgId))
            {
                association = targetProgId;
            }

            return TryReadFromRegistryStep3(root, association, out value);
        }

        /// <summary>
        /// A redirect exists when the association's default value names another entry. A value
        /// starting with shell\ counts only if the name it yields is registered with a URL Protocol
        /// value. Any other value counts only if it is itself a key under Software\Classes with a
        /// default value.
        /// </summary>
        private static bool TryReadProgIdRedirect(RegistryKey root, string association, out string value)
        {
            if (!TryReadFromRegistryStep2(root, association, out var progId))
            {
                return (value = default(string)) != null;
            }

            if (progId.StartsWith(@"shell\", StringComparison.OrdinalIgnoreCase))
            {
                progId = progId.Substring(@"shell\".Length);

                // Only the text between shell\ and the first space is kept, so a value of
                // shell\foo bar yields foo.
                var slashIndex = progId.IndexOf(' ');
                if (slashIndex >= 0)
                {
                    progId = progId.Substring(0, slashIndex);
                }

                if (TryReadFromRegistryStep4(root, progId, out _))
                {
                    value = progId;
                    return true;
                }

                return (value = default(string)) != null;
            }

            string temp;
            // The value read into temp is discarded; the call only checks that the named entry has
            // a default value of its own.
            if (TryReadFromRegistryStep2(root, progId, out temp))
            {
                value = progId;
                return true;
            }

            return (value = default(string)) != null;
        }

        /// <summary>
        /// Reads the default value of Software\Classes\&lt;association&gt;, trying the given root
        /// first and HKEY_LOCAL_MACHINE second, so a per-user registration takes precedence over
        /// the machine-wide one.
        /// </summary>
        private static bool TryReadFromRegistryStep2(RegistryKey root, string association, out string value)
        {
            if (TryReadProgIdAssociation(root, association, out value) || TryReadProgIdAssociation(Registry.LocalMachine, association, out value))
            {
                return true;
            }

            return (value = default(string)) != null;
        }

        /// <summary>
        /// Uses the same user-then-machine order as TryReadFromRegistryStep2, here for the
        /// shell\open\command default value, which holds the command line to launch.
        /// </summary>
        private static bool TryReadFromRegistryStep3(RegistryKey root, string progId, out string value)
        {
            if (TryReadShellOpenCommand(root, progId, out value) || TryReadShellOpenCommand(Registry.LocalMachine, progId, out value))
            {
                return true;
            }

            return (value = default(string)) != null;
        }

        /// <summary>
        /// Uses the same order to ask whether progId carries a URL Protocol value.
        /// TryReadProgIdRedirect discards the value and uses only the result.
        /// </summary>
        private static bool TryReadFromRegistryStep4(RegistryKey root, string progId, out string value)
        {
            if (TryReadUrlAssociation(root, progId, out value) || TryReadUrlAssociation(Registry.LocalMachine, progId, out value))
            {
                return true;
            }

            return (value = default(string)) != null;
        }

        /// <summary>
        /// The presence of the named value URL Protocol is enough, so even an empty string counts
        /// as success. A missing key or value gives false, and so does any exception, such as
        /// denied access, after it is logged.
        /// </summary>
        private static bool TryReadUrlAssociation(RegistryKey root, string association, out string value)
        {
            var path = string.Format(CultureInfo.InvariantCulture, @"Software\Classes\{0}", association);
            try
            {
                using (var key = root.OpenSubKey(path, false))
                {
                    if (key == null)
                    {
                        return (value = default(string)) != null;
                    }

                    var temp = key.GetValue("URL Protocol");
                    if (temp == null)
                    {
                        return (value = default(string)) != null;
                    }

                    value = temp.ToString();
                    return true;
                }
            }
            catch (Exception ex)
            {
                GetCurrentClassLogger.Error(ex, CultureInfo.InvariantCulture, @"Failed to lookup {0}; {{ association = {1} }}", "UrlAssociation", association);
                return (value = default(string)) != null;
            }
        }

        private static bool TryReadProgIdAssociation(RegistryKey root, string association, out string value)
        {
            var path = string.Format(CultureInfo.InvariantCulture, @"Software\Classes\{0}", association);
            try
            {
                using (var key = root.OpenSubKey(path, false))
                {
                    if (key == null)
                    {
                        return (value = default(string)) != null;
                    }

                    // The empty name selects the key's default value.
                    var temp = key.GetValue(string.Empty);
                    if (temp == null)
                    {
                        return (value = default(string)) != null;
                    }

                    value = temp.ToString();
                    return true;
                }
            }
            catch (Exception ex)
            {
                GetCurrentClassLogger.Error(ex, CultureInfo.InvariantCulture, @"Failed to lookup {0}; {{ association = {1} }}", "ProgIdAssociation", association);
                return (value = default(string)) != null;
            }
        }

        /// <summary>
        /// Builds a path such as Software\Classes\b\shell\open\command and returns its default
        /// value as text. A missing key, a missing value or a read exception gives false.
        /// </summary>
        private static bool TryReadShellOpenCommand(RegistryKey root, string progId, out string value)
        {
            var path = string.Format(CultureInfo.InvariantCulture, @"Software\Classes\{0}\shell\open\command", progId);
            try
            {
                using (var key = root.OpenSubKey(path, false))
                {
                    if (key == null)
                    {
                        return (value = default(string)) != null;
                    }

                    var temp = key.GetValue(string.Empty);
                    if (temp == null)
                    {
                        return (value = default(string)) != null;
                    }

                    value = temp.ToString();
                    return true;
                }
            }
            catch (Exception ex)
            {
                GetCurrentClassLogger.Error(ex, CultureInfo.InvariantCulture, @"Failed to lookup {0}; {{ progId = {1} }}", "ShellOpenCommand", progId);
                return (value = default(string)) != null;
            }
        }
    }
}
