namespace Velbelor.Windows.Interface.Common
{
	public static class GprHelpers
	{
		/// <summary>
		/// One tracker shared by every member of the class. It is built once in the static
		/// constructor, so all tracking calls and global properties go to the same instance.
		/// </summary>
		private static readonly Foundation.Vpn.VelbeLor.Gpr.VelbelorEventTracker eventTracker;
		/// <summary>
		/// Backing field for PurchaseScreen; nothing else in the shown code reads or writes it.
		/// </summary>
		private static string purchaseScreen;
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static GprHelpers()
		{
			// Runs first in the static constructor, before the tracker is created. The other
			// constructors in this namespace make the same call before their own setup.
			ModuleGuard.Instance.Initialize();
			// The tracker's LogEvents setting is read from Utility.LogEvents here, when the class
			// is first used.
			eventTracker = new global::Foundation.Vpn.VelbeLor.Gpr.VelbelorEventTracker(new global::Foundation.Vpn.VelbeLor.Gpr.EventTrackerConfiguration{ LogEvents = global::Foundation.Vpn.VelbeLor.Utility.LogEvents });
		}
	
		public static string PurchaseScreen
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return purchaseScreen;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				purchaseScreen = value;
			}
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void AddGlobalProperty(string name, object value)
		{
			// Stored in the shared tracker, so every caller of this class sees the same set of
			// global properties.
			eventTracker.AddGlobalProperty(name, value);
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static object GetGlobalProperty(string name)
		{
			return eventTracker.GetGlobalProperty(name);
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void TrackEvent(global::Foundation.Vpn.VelbeLor.Gpr.IGprEvent ev)
		{
			// Splits the event into its name and payload and takes the synchronous path. The async
			// overload does the same through TrackAsync.
			TrackEvent(ev.EventName, ev.Payload);
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static global::System.Threading.Tasks.Task TrackEventAsync(global::Foundation.Vpn.VelbeLor.Gpr.IGprEvent ev)
		{
			return TrackEventAsync(ev.EventName, ev.Payload);
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void TrackEvent(string action, global::System.Collections.Generic.IDictionary<string, object> payload)
		{
			// Every tracking overload ends here or at TrackAsync, so all events reach the one
			// shared tracker.
			eventTracker.Track(action, payload);
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static global::System.Threading.Tasks.Task TrackEventAsync(string action, global::System.Collections.Generic.IDictionary<string, object> payload)
		{
			return eventTracker.TrackAsync(action, payload);
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static async void TrackUiClickEvent(global::Velbelor.Windows.Interface.ReportingEvents.UiEventDescription description)
		{
			// This is async void, so the caller gets no task and cannot await it or see when it
			// completes. The description is wrapped in a UI click event and sent through the async
			// path.
			await TrackEventAsync(new global::Velbelor.Windows.Interface.ReportingEvents.UiClickEvent(description));
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static async void TrackUiViewEvent(string placement, string notes)
		{
			// Follows the same pattern as TrackUiClickEvent, but builds a view event from
			// placement and notes.
			await TrackEventAsync(new global::Velbelor.Windows.Interface.ReportingEvents.UiViewEvent(placement, notes));
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static async global::System.Threading.Tasks.Task Flush()
		{
			await eventTracker.Flush();
		}
	}
	
	public static class Helpers
	{
		/// <summary>
		/// Set in the static constructor and used by OpenUrl to record launch failures.
		/// </summary>
		private static readonly global::NLog.ILogger Logger;
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void ShareOnTwitter(string text)
		{
			// The text is URL-encoded before it is appended to the resource prefix, so spaces and
			// symbols reach the query intact. Process.Start hands the combined string to the
			// shell.
			global::System.Diagnostics.Process.Start(StringResources.Instance.Get(16678) + global::System.Web.HttpUtility.UrlEncode(text));
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void ShareOnFacebook(string text)
		{
			// The text is appended to the prefix as given, and the combined string is opened
			// through Process.Start.
			global::System.Diagnostics.Process.Start(StringResources.Instance.Get(16742) + text);
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool SendEmail(string subject, string body, string to)
		{
			// to, subject and body fill placeholders 0, 1 and 2 of the format resource, in that
			// order.
			var uri = string.Format(StringResources.Instance.Get(16834), to, subject, body);
			// Any exception from Process.Start becomes a false return, so callers check the result
			// instead of catching.
			try
			{
				global::System.Diagnostics.Process.Start(uri);
				return true;
			}
			catch
			{
				return false;
			}
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsValidEmail(string email)
		{
			// A null address is replaced by an empty string because Regex.IsMatch throws on null
			// input. The pattern comes from the resource table.
			return global::System.Text.RegularExpressions.Regex.IsMatch(email ?? string.Empty, StringResources.Instance.Get(16898));
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void OpenUrl(string url)
		{
			try
			{
				// The main window is minimized only after Process.Start returns without throwing.
				// A failed launch leaves the window as it is.
				global::System.Diagnostics.Process.Start(url);
				global::Velbelor.Windows.Interface.MainWindow.MinimizeCommand.Execute(null);
			}
			catch (global::System.SystemException ex)
			{
				// SystemException covers the launch failures that Process.Start raises. The url is
				// logged with the exception and shown in an OK-only box with the Hand icon, so the
				// caller never sees the exception.
				Logger.Error(ex, string.Format(StringResources.Instance.Get(17168), url));
				global::System.Windows.MessageBox.Show(string.Format(StringResources.Instance.Get(17218), url), StringResources.Instance.Get(17304), global::System.Windows.MessageBoxButton.OK, global::System.Windows.MessageBoxImage.Hand);
			}
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SendAnalyticsEvent(string ev)
		{
			// Each call starts its own thread, so the caller returns at once while the send runs.
			new global::System.Threading.Thread(SendAnalyticsWorker)
			{
				// A background thread does not keep the process alive when the application exits.
				IsBackground = true,
				Name = StringResources.Instance.Get(17318)
			}.Start(ev);
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void SendAnalyticsWorker(object state)
		{
			// A new AnalyticService is created for each event. The object passed to Thread.Start
			// is turned back into a string with ToString.
			new global::Velbelor.Windows.Logic.Analytics.AnalyticService().SendAnalytics(state.ToString());
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string BuildEmailLog()
		{
			var emailLog = new global::System.Text.StringBuilder();
			// This resource is appended four times before the header, then once more between each
			// of the entries below.
			for (var i = 0; i < 4; i++)
			{
				emailLog.Append(StringResources.Instance.Get(17368));
			}
			emailLog.Append(StringResources.Instance.Get(17396));
			emailLog.Append(StringResources.Instance.Get(17368));
			// Each of the five entries is the same prefix resource followed by one formatted
			// value. In order, these are the app version, OS version, country name, user name and
			// current VPN library name.
			emailLog.Append(StringResources.Instance.Get(17478) + string.Format(StringResources.Instance.Get(17494), global::Foundation.Vpn.VelbeLor.Utility.AppVersion));
			emailLog.Append(StringResources.Instance.Get(17368));
			emailLog.Append(StringResources.Instance.Get(17478) + string.Format(StringResources.Instance.Get(17538), GetOsVersion()));
			emailLog.Append(StringResources.Instance.Get(17368));
			emailLog.Append(StringResources.Instance.Get(17478) + string.Format(StringResources.Instance.Get(17576), global::Foundation.Vpn.VelbeLor.Utility.CountryName));
			emailLog.Append(StringResources.Instance.Get(17368));
			emailLog.Append(StringResources.Instance.Get(17478) + string.Format(StringResources.Instance.Get(17614), GetUserName()));
			emailLog.Append(StringResources.Instance.Get(17368));
			emailLog.Append(StringResources.Instance.Get(17478) + string.Format(StringResources.Instance.Get(17640), global::Foundation.Vpn.VelbeLor.Utility.CurrentVpnLibName));
			emailLog.Append(StringResources.Instance.Get(17368));
			// A closing resource ends the text. SendSupportMail passes the whole string as format
			// argument 2.
			emailLog.Append(StringResources.Instance.Get(17668));
			return emailLog.ToString();
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void ContactSupport(string reason)
		{
			// Maps the three accepted reason keys to the text used in the mail. Any other key is
			// not present.
			var reasons = new global::System.Collections.Generic.Dictionary<string, string>
			{
				{ StringResources.Instance.Get(2054), StringResources.Instance.Get(17742) },
				{ StringResources.Instance.Get(1952), StringResources.Instance.Get(17770) },
				{ StringResources.Instance.Get(2136), StringResources.Instance.Get(17808) }
			};
	
			try
			{
				// An unknown reason makes the indexer throw KeyNotFoundException, and a null
				// reason throws ArgumentNullException. Either of these, or any exception from
				// SendSupportMail, falls through to the catch.
				SendSupportMail(reasons[reason]);
			}
			catch
			{
				// The fallback receives the original reason key, not the mapped text, since the
				// lookup itself may be what failed.
				OpenSupportUrl(reason);
			}
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SendSupportMail(string reason)
		{
			// The country name and the mapped reason text fill placeholders 0 and 1 of this label.
			var vpnStateLabel = string.Format(StringResources.Instance.Get(17838), global::Foundation.Vpn.VelbeLor.Utility.CountryName, reason);
			var emailLog = BuildEmailLog();
	
			// Placeholder 0 is a fixed resource, 1 is the label and 2 is the built log. Unlike
			// SendEmail, exceptions from Process.Start are not caught here, so they reach the
			// catch in ContactSupport.
			global::System.Diagnostics.Process.Start(string.Format(StringResources.Instance.Get(17904), StringResources.Instance.Get(17970), vpnStateLabel, emailLog));
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetOsVersion()
		{
			// Uses Major, Minor and Revision, not Build. For a Version of 10.0.19045.0, the values
			// passed are 10, 0 and 0.
			return string.Format(StringResources.Instance.Get(18014), global::System.Environment.OSVersion.Version.Major, global::System.Environment.OSVersion.Version.Minor, global::System.Environment.OSVersion.Version.Revision);
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetUserName()
		{
			// Read from the environment on each call and placed into the support text by
			// BuildEmailLog.
			return global::System.Environment.UserName;
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void OpenSupportUrl(string reason)
		{
			var os = GetOsVersion();
			// The OS version, app version and reason fill placeholders 0, 1 and 2. The result goes
			// into the URL format, and OpenUrl handles any launch failure.
			var desc = string.Format(StringResources.Instance.Get(18044), os, global::Foundation.Vpn.VelbeLor.Utility.AppVersion, reason);
	
			OpenUrl(string.Format(StringResources.Instance.Get(18134), desc));
		}
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static Helpers()
		{
			// Makes the same call as the other constructors here, before the logger is obtained.
			ModuleGuard.Instance.Initialize();
			Logger = global::NLog.LogManager.GetCurrentClassLogger();
		}
	}
	
	public class LoadingControl : global::System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Set by the first InitializeComponent call and by Connect. Once it is true,
		/// InitializeComponent returns without loading again.
		/// </summary>
		private bool _contentLoaded;
	
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LoadingControl()
		{
			ModuleGuard.Instance.Initialize();
			// The guard call runs first, then the markup is loaded.
			this.InitializeComponent();
		}
	
		/// <summary>
		/// The _contentLoaded check stops repeat calls from loading the markup twice. The flag is
		/// set before LoadComponent runs, so if loading throws, a later call will not retry. The
		/// relative URI from the resource table locates the component's markup.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[global::System.Diagnostics.DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			var resourceLocater = new global::System.Uri(StringResources.Instance.Get(18244), global::System.UriKind.Relative);
			global::System.Windows.Application.LoadComponent(this, resourceLocater);
		}
	
		/// <summary>
		/// No named elements or events are wired up here. Every connection id only marks the
		/// content as loaded.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			_contentLoaded = true;
		}
	}
}
