using System;
using System.Globalization;
using System.Threading;

namespace Foundation.Common.Threading
{
	public static class ThreadCultureExtensions
	{
		/// <summary>
		/// Sets the thread's culture and UI culture; disposing the result puts the former ones back.
		/// </summary>
		public static IDisposable SetThreadCulture(this Thread thread, CultureInfo culture)
		{
			var culturePrevious = thread.CurrentCulture;
			var uiCulturePrevious = thread.CurrentUICulture;
			thread.CurrentCulture = culture;
			thread.CurrentUICulture = culture;
			return Disposable.Create(() =>
			{
				thread.CurrentCulture = culturePrevious;
				thread.CurrentUICulture = uiCulturePrevious;
			});
		}
	}
}
