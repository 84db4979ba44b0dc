/*
 * Extension and helper methods for reading an assembly's product name, file version and assembly
 * version, wrapping values in EventArgs<T>, raising events subscriber by subscriber, extracting an
 * HRESULT from any exception, and small string and UriBuilder query helpers. Most methods check
 * their arguments with Guard first and are otherwise independent. The only shared state is a
 * lazily built delegate, cached in a static field and used by GetHResult. The object overload of
 * AddQueryArgument formats its value and hands it to the string overload.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Foundation.Common.Interop;

namespace Foundation.Common
{
    public static partial class SystemExtensions
    {
        /// <summary>
        /// Getter for Exception.HResult, built on the first GetHResult call for an exception that
        /// is not a Win32Exception and reused afterwards; it becomes a function returning zero when
        /// the property cannot be found.
        /// </summary>
        private static Func<Exception, int> getHResultImplementation;
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetProductName(this System.Reflection.Assembly assembly)
        {
            Guard.ThrowIfNullArgument(assembly, nameof(assembly));

            var assemblyLocation = assembly.Location;
            if(assemblyLocation == null)
                return string.Empty;
            
            // Failures reading the version resource (SystemException and its subclasses) are
            // swallowed and reported as an empty string.
            try
            {
                return FileVersionInfo.GetVersionInfo(assemblyLocation).ProductName;
            }
            catch(SystemException)
            {
            }

            return String.Empty;
        }
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileVersion(this System.Reflection.Assembly assembly)
        {
            Guard.ThrowIfNullArgument(assembly, nameof(assembly));

            var assemblyLocation = assembly.Location;
            if(assemblyLocation == null)
                return string.Empty;
            
            try
            {
                return FileVersionInfo.GetVersionInfo(assemblyLocation).FileVersion;
            }
            catch(SystemException)
            {
            }

            return String.Empty;
        }
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAssemblyVersion(this System.Reflection.Assembly assembly)
        {
            Guard.ThrowIfNullArgument(assembly, nameof(assembly));

            return assembly.GetName().Version.ToString();
        }
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventArgs<T> AsEventArgs <T>(this T data)
        {
            return new EventArgs<T>(data);
        }
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SafeInvoke <TArgs>(EventHandler handler, object sender, TArgs args)
            where TArgs : EventArgs
        {
            if(handler == null)
                return;

            // Each subscriber is called separately, so a TargetInvocationException from one does
            // not skip the rest; any other exception type still escapes and stops the loop.
            foreach(EventHandler target in handler.GetInvocationList())
            {
                try
                {
                    target(sender, args);
                }
                catch(TargetInvocationException)
                {
                }
            }
        }
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SafeInvoke <TArgs>(EventHandler <TArgs> handler, object sender, TArgs args)
            where TArgs : EventArgs
        {
            if(handler == null)
                return;

            foreach(EventHandler<TArgs> target in handler.GetInvocationList())
            {
                try
                {
                    target(sender, args);
                }
                catch(TargetInvocationException)
                {
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SafeInvoke <TData>(this EventHandler <EventArgs <TData>> handler, object sender, TData data)
        {
            if(handler == null)
                return;

            // One EventArgs<TData> instance is created and shared by every subscriber.
            var args = data.AsEventArgs();
            foreach(EventHandler<EventArgs<TData>> target in handler.GetInvocationList())
            {
                try
                {
                    target(sender, args);
                }
                catch(TargetInvocationException)
                {
                }
            }
        }
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetHResult(this Exception exception)
        {
            Guard.ThrowIfNullArgument(exception, nameof(exception));

            var win32Exception = exception as Win32Exception;
            // Win32 errors are converted from the native error code through Win32Error's HRESULT
            // mapping rather than read from the exception.
            if(win32Exception != null)
                return new Win32Error(win32Exception.NativeErrorCode).ToHRESULT().Code;

            if(getHResultImplementation == null)
            {
                var hresultProperty = typeof(Exception).GetProperty("HResult", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                // Default to zero if we cannot determine the HRESULT
                if(hresultProperty != null)
                {
                    // An open-instance delegate: the null target means the exception is passed as
                    // the first argument, and GetGetMethod(true) also returns a non-public getter.
                    getHResultImplementation = (Func<Exception, int>)Delegate.CreateDelegate(typeof(
                        Func <Exception, int>), 
                        null, 
                        hresultProperty.GetGetMethod(true));
                    
                }
                else
                {
                    getHResultImplementation = (e => 0);
                }
            }

            return getHResultImplementation(exception);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Contains(this string value, string substring, StringComparison stringComparison)
        {
            Guard.ThrowIfNullArgument(value, nameof(value));
            // An empty substring matches at index 0 and so returns true; a null substring makes
            // IndexOf throw ArgumentNullException.
            return (value.IndexOf(substring, stringComparison) != -1);	
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Left(this string value, int maxLength)
        {
            Guard.ThrowIfNullArgument(value, nameof(value));

            // Truncates to the first maxLength characters, e.g. "abcdef" with 3 gives "abc"; a
            // shorter string is returned as is, and a negative maxLength makes Substring throw.
            if(value.Length > maxLength)
                return value.Substring(0, maxLength);

            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Capitalize(this string value, CultureInfo culture)
        {
            if(String.IsNullOrWhiteSpace(value))
                return value;

            // The whole string is lowered before the first character is raised, so "hELLO wORLD"
            // becomes "Hello world"; null or whitespace input is returned unchanged.
            var array = value.ToLower(culture).ToCharArray();
            array[0] = Char.ToUpper(array[0], culture);
            return new string(array);
        }
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UriBuilder AddQueryArgument(this UriBuilder builder, string name, string value)
        {
            Guard.ThrowIfNullArgument(builder, nameof(builder));

            if(String.IsNullOrWhiteSpace(name))
                throw new ArgumentException("DO NOT TRANSLATE - Name is required! (You should not be seeing this method error)", "name");
			
            // UriBuilder.Query includes the leading '?', which is stripped before appending; e.g.
            // Query "?a=1" plus name "b" and value "x y" becomes "a=1&b=x%20y".
            var existingQuery = builder.Query;
            if(String.IsNullOrEmpty(existingQuery))
                builder.Query = Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value);
            else
                builder.Query = existingQuery.Substring(1) + "&" + Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value);
			
            return builder;
        }
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UriBuilder AddQueryArgument(this UriBuilder builder, string name, object value)
        {
            Guard.ThrowIfNullArgument(builder, nameof(builder));

            if(String.IsNullOrWhiteSpace(name))
                throw new ArgumentException("DO NOT TRANSLATE - Name is required! (You should not be seeing this method error)", "name");

            // A null value yields "name=" with an empty value; other values are formatted with the
            // invariant culture, so 1.5 becomes "1.5" in any locale.
            return AddQueryArgument(builder, name, value == null ? String.Empty : Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
