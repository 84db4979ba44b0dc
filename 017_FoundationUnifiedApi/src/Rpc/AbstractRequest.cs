/*
 * Base for RPC requests: each request captures a fixed version string when constructed, and an
 * overridable timeout inflation adds 15 seconds only while a debugger is attached.
 */
using Foundation.Common.Web;
using System;
using System.Diagnostics;

namespace Foundation.UnifiedApi.Rpc;

internal abstract class AbstractRequest
{
	private readonly string version;

	public virtual TimeSpan TimeoutInflation
	{
		get
		{
			if (!Debugger.IsAttached)
			{
				return TimeSpan.Zero;
			}
			return TimeSpan.FromSeconds(15.0);
		}
	}

	public string Version => version;

	protected AbstractRequest()
	{
		oQXNbdnJsfaWsEUWE6.M79oLcBwcEvupe3TNS.MALDLELHJGPMIOGLICPDPIHLEKJDFFFJBBOC();
		version = zXirxr2EBHsb2QfSMm.vL4iSbXrnKa9u9iMKX.WvlHoVup1d(68896);
	}
}
