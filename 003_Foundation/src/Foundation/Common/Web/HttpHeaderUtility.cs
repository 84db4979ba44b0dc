/*
 * Supplies the system user agent string, created by UserAgentFactory.Create and cached in a static
 * field once non-null.
 */
using System;
using System.Runtime.CompilerServices;

namespace Foundation.Common.Web
{
	public static class HttpHeaderUtility
	{
		private static String systemUserAgent;
		public static String SystemUserAgent
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return systemUserAgent ?? (systemUserAgent = UserAgentFactory.Create());  }
		}
	}
}
