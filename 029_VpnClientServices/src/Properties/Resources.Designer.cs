namespace Velbelor.Windows.Services.Properties
{
	using System.Diagnostics;
	using System.Resources;
	using System.Globalization;
	using System.Reflection;
	using System.CodeDom.Compiler;
	using System.ComponentModel;

	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"), DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("Velbelor.Windows.Services.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Failed to open &apos;{0}&apos;. Please make sure that you have an application capable of handling &apos;{1}&apos; URLs.
		/// </summary>
		internal static string BrowserService_FailedToOpen => ResourceManager.GetString("BrowserService_FailedToOpen", resourceCulture);

	    /// <summary>
		///   Looks up a localized string similar to SAVE %.
		/// </summary>
		internal static string ProductInfo_Save => ResourceManager.GetString("ProductInfo_Save", resourceCulture);

		/// <summary>
		///   Looks up a localized string similar to UNIQUE OFFER.
		/// </summary>
		internal static string ProductInfo_UniqueOffer => ResourceManager.GetString("ProductInfo_UniqueOffer", resourceCulture);

		/// <summary>
		///   Looks up a localized string similar to Check your inbox.
		/// </summary>
		internal static string SignIn_CheckYourInbox => ResourceManager.GetString("SignIn_CheckYourInbox", resourceCulture);

		/// <summary>
		///   Looks up a localized string similar to You&apos;ve reached the maximum number of devices that can have Premium simultaneously. Please remove this device in your &lt;a href=&quot;{0}&quot;&gt;Velbelor account&lt;/a&gt;.
		/// </summary>
		internal static string SignIn_LimitReached => ResourceManager.GetString("SignIn_LimitReached", resourceCulture);

		/// <summary>
		///   Looks up a localized string similar to Your email was verified, and your account was successfully linked.
		/// </summary>
		internal static string SignIn_LinkedSuccessfully => ResourceManager.GetString("SignIn_LinkedSuccessfully", resourceCulture);

		/// <summary>
		///   Looks up a localized string similar to Unable to link account. Please sign in and try again..
		/// </summary>
		internal static string SignIn_UnableToLink => ResourceManager.GetString("SignIn_UnableToLink", resourceCulture);

		/// <summary>
		///   Looks up a localized string similar to Unable to link account. Please sign in and try again ({0}).
		/// </summary>
		internal static string SignIn_UnableToLinkTryAgain => ResourceManager.GetString("SignIn_UnableToLinkTryAgain", resourceCulture);

		/// <summary>
		///   Looks up a localized string similar to Unable to start the updater because the executable (&apos;{0}&apos;) can not be found.
		/// </summary>
		internal static string UpdaterService_UpdaterExecutableNotFound => ResourceManager.GetString("UpdaterService_UpdaterExecutableNotFound", resourceCulture);
	}
}
