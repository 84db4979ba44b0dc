using Foundation.Common.Data;
using Foundation.Common.Data.Declarative;
using Foundation.Common.Diagnostics;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;

namespace Velbelor.Windows.Interface.Tracking
{
	/// <summary>
	/// Tracking event sent for an exception the app reports; keys as the older client's "app_error".
	/// </summary>
	[EventMetadata("app_error")]
	public interface IAppErrorEvent : IMetaEvent<IAppErrorEvent>
	{
		[PropertyMetadata("path")]
		string Path { get; set; }

		[PropertyMetadata("origin")]
		string Origin { get; set; }

		[PropertyMetadata("type")]
		string Type { get; set; }

		[PropertyMetadata("message")]
		string Message { get; set; }

		[PropertyMetadata("stack")]
		string Stack { get; set; }
	}

	public static class ExceptionInfoExtensions
	{
		public static IAppErrorEvent CreateAppError( this ExceptionInfo info )
		{
			var error     = DataContract.Create<IAppErrorEvent>();
			error.Path    = info.Path.ToString();
			error.Origin  = info.Origin;
			error.Type    = info.ExceptionObject.GetType().FullName;
			error.Message = info.Message;
			error.Stack   = info.StackTrace;
			return error;
		}
	}
}
