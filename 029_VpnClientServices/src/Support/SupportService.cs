/*
 * Provides two support actions: opening the support web page, or composing a prefilled email
 * through a mailto URI started with Process.Start. If starting the email throws, it falls back to
 * the web page. The OS version string is computed once, while the country code follows
 * UserIPInformationChanged so the email's subject and body use the latest known value.
 */
namespace Velbelor.Windows.Services.Support
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Text;
	using Velbelor.Windows.Services.Browser;
	using Velbelor.Windows.Services.UserIP;
	using Foundation.Common;
	using Foundation.Extensions;
	using Foundation.Vpn.Sdk;
	using Velbelor.Windows.Sdk;
	using Annotations = Foundation.Annotations;

	internal sealed class SupportService : ISupportService
	{
		/// <summary>
		/// Read once per type from the SupportUrl app setting, with a built-in address when the key
		/// is absent.
		/// </summary>
		private static readonly Uri SupportUri = new Uri(System.Configuration.ConfigurationManager.AppSettings["SupportUrl"] ?? "http://support.velbelor.co/hc/en-us/");

		public SupportService(IBrowserService browserService, IProductInstance productInstance, IUserIPInformationService userIPInformationService)
		{
			BrowserService = browserService;
			ProductInstance = productInstance;
			UserIPInformationService = userIPInformationService;

			// Subscribing before Update means the country code from the refresh is picked up.
			UserIPInformationService.UserIPInformationChanged += OnUserIPInformationChanged;

			// Formats major.minor.revision, so a version with Major 6, Minor 2 and Revision 0
			// becomes "6.2.0". The build number is not included.
			OsVersion = String.Format(CultureInfo.InvariantCulture, "{0}.{1:0}.{2}", Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor, Environment.OSVersion.Version.Revision);
			// Starting value. It may be replaced when the IP information event arrives.
			CountryCode = UserIPInformationService.UserIPInformation.CountryCode;

			UserIPInformationService.Update();
		}

		private IBrowserService BrowserService { get; }

		private IProductInstance ProductInstance { get; }

		private IUserIPInformationService UserIPInformationService { get; }

		private string OsVersion { get; }

		private string CountryCode { get; set; }

		public void SendEmail()
		{
			try
			{
				this.SendSupportMail();
			}
			catch
			{
				// Any exception from building or launching the mailto URI opens the support page
				// instead.
				this.OpenSupportUrl();
			}
		}

		public void ContactSupport()
		{
			this.OpenSupportUrl();
		}

		private void OnUserIPInformationChanged(object sender, ValueEventArgs<UserIPInformation> args)
		{
			// A null value throws inside the event handler, and CountryCode keeps its old value.
			Annotations.Check.NotNull(args.Value, "args");

			CountryCode = args.Value.CountryCode;
		}

		private void OpenSupportUrl()
		{
			BrowserService.OpenUrl(SupportUri);
		}

		private void SendSupportMail()
		{
			// The country code goes in the last bracket of the subject, for example [DE]. A null
			// code formats as empty brackets.
			string subject = String.Format(CultureInfo.InvariantCulture, "[Velbelor][Windows][{0}]", CountryCode);
			string body = this.CreateSupportMailBody();
			Process.Start(String.Format(CultureInfo.InvariantCulture, "mailto:{0}?subject={1}&body={2}", "support@velbelor.co", subject, body));
		}

		private string CreateSupportMailBody()
		{
			// The body is written already percent-encoded because it goes straight into the mailto
			// URI: encoded line breaks separate the lines and encoded spaces indent them.
			var builder = new StringBuilder();
			// Four pairs of encoded blank lines leave empty space at the top for the user's own
			// text, above the diagnostic block.
			for (int i = 0; i < 4; i++)
			{
				builder.Append("%0D%0A%0D%0A");
			}

			builder.Append("%20%20--- Don't Edit Anything Below ---");
			builder.Append("%0D%0A%0D%0A");

			builder.Append("%20%20" + String.Format(CultureInfo.InvariantCulture, "App version: **{0}**", this.ProductInstance.Version));
			builder.Append("%0D%0A%0D%0A");

			builder.Append("%20%20" + String.Format(CultureInfo.InvariantCulture, "OS: [Windows-{0}]", OsVersion));
			builder.Append("%0D%0A%0D%0A");

			builder.Append("%20%20" + String.Format(CultureInfo.InvariantCulture, "Location: **{0}**", CountryCode));
			builder.Append("%0D%0A%0D%0A");

			// Includes the Windows account name of the current process user.
			builder.Append("%20%20" + String.Format(CultureInfo.InvariantCulture, "User: [{0}]", Environment.UserName));
			builder.Append("%0D%0A%0D%0A");

			builder.Append("%20%20LIB: **Hydra**");
			builder.Append("%0D%0A%0D%0A");

			builder.Append("%20%20-----------------------------");

			return builder.ToString();
		}
	}
}
