using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Velbelor.Tests.Updater
{
	/// <summary>Serves fixed bodies by path on 127.0.0.1 and records the paths asked for.</summary>
	internal sealed class LocalHttpServer : IDisposable
	{
		private readonly HttpListener mListener = new HttpListener();
		private readonly Dictionary<string, byte[]> mBodies;

		public List<string> Requested { get; } = new List<string>();
		public string BaseUrl { get; }

		public LocalHttpServer( Dictionary<string, byte[]> bodies )
		{
			mBodies = bodies;
			var probe = new TcpListener( IPAddress.Loopback, 0 );
			probe.Start();
			BaseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
			probe.Stop();
			mListener.Prefixes.Add( BaseUrl );
			mListener.Start();
			mListener.BeginGetContext( OnRequest, null );
		}

		private void OnRequest( IAsyncResult ar )
		{
			HttpListenerContext context;
			try { context = mListener.EndGetContext( ar ); } catch { return; }
			mListener.BeginGetContext( OnRequest, null );
			var path = context.Request.Url.AbsolutePath;
			lock( Requested ) Requested.Add( path );
			if( mBodies.TryGetValue( path, out var body ) ) context.Response.OutputStream.Write( body, 0, body.Length );
			else context.Response.StatusCode = 404;
			context.Response.Close();
		}

		public void Dispose() => mListener.Close();
	}
}
