/*
 * Holds one HTTP call's target address, payload bytes and HttpWebRequest as plain mutable
 * properties; the address starts empty and the other two start null.
 */
using System.Net;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn
{
internal sealed class RequestState
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public RequestState()
	{
		// Runs before any field is assigned, so each instance is built only after this shared
		// bootstrap call returns.
		Bootstrap.Current.EnsureInitialized();
		this.address = string.Empty;
		// Body and Request stay null until a caller sets them, so readers must handle null.
		this.body = null;
		this.request = null;
	}

	public string Address
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return this.address;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this.address = value;
		}
	}

	public byte[] Body
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return this.body;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this.body = value;
		}
	}

	public HttpWebRequest Request
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return this.request;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this.request = value;
		}
	}

	private string address;

	private byte[] body;

	private HttpWebRequest request;
}
}
