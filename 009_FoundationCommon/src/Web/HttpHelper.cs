/*
 * Gets the remote IP endpoint behind an HTTP StreamContent by following non-public fields and
 * properties, via reflection, down to the underlying socket. Any failure other than a disposed
 * object is remembered, and after that every lookup is skipped and reports failure.
 */
namespace Foundation.Common.Web
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;
    using System.Net;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Threading;
    using NLog;

    internal static class HttpHelper
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Once set, stays set for the life of the process and disables every later lookup.
        /// </summary>
        private static Exception _propertyResolveError;

        public static bool TryGetRemoteEndPoint(StreamContent content, [NotNullWhen(true)] out IPEndPoint? endpoint)
        {
            endpoint = null;

            // A compare-exchange of null with null atomically reads the recorded error without
            // changing it.
            if (Interlocked.CompareExchange(ref _propertyResolveError, null, null) != null)
            {
                return false;
            }

            try
            {
                var context = content.GetType().GetField("_context", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(content);
                var marshalerContext = context.GetType().BaseType.GetField("_marshalerContext", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
                var connection = marshalerContext.GetType().GetProperty("PROPERTY_NAME_PLACEHOLDER", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(marshalerContext);

#pragma warning disable RCS1163, IDE0060
                var socket = (Socket)connection.GetType().GetProperty("Socket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(connection);
                // A null or non-IP endpoint leaves endpoint null, so the method returns false
                // without recording an error.
                if (socket.RemoteEndPoint is IPEndPoint ipEndPoint)
                {
                    endpoint = ipEndPoint;
                }
#pragma warning restore RCS1163, IDE0060
            }
            catch (Exception err)
            {
                Logger.Error(err, "Error extracting remote end point. You may see this message when the site is being stressed or is with troubles.");
                // A disposed object is treated as passing, so it is logged but does not disable
                // future lookups.
                if (!(err.GetBaseException() is ObjectDisposedException))
                {
                    Interlocked.Exchange(ref _propertyResolveError, err);
                }
            }

            return endpoint is not null;
        }
    }
}
