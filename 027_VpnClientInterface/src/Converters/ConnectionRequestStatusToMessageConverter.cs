using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Vpn.Client.Interface.Resources;
using Vpn.Common;
using Vpn.Common.Messages;

namespace Vpn.Client.Interface.Converters
{
	/// <summary>
	/// Converts the connection status enum value to a localized readable message.
	/// </summary>
	[ValueConversion(typeof(ConnectionRequestStatus), typeof(string))]
	internal sealed class ConnectionRequestStatusToMessageConverter : MarkupExtension, IValueConverter
	{
		/// <summary>
		/// Converts the connection status enum value to a localized readable message using the <see cref="Messages.Resources"/> instance.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>The converted value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Non-status values, including null, leave the target text unchanged.
			if (value is ConnectionRequestStatus)
			{
				var connectionStatus = (ConnectionRequestStatus) value;

				// Only Connected, Connecting and Disconnecting get their own text; every other
				// status, including values added to the enum later, reads as disconnected.
				return connectionStatus == ConnectionRequestStatus.Connected
					? GeneratedResources.StatusConnected
					: connectionStatus == ConnectionRequestStatus.Connecting
						? GeneratedResources.StatusConnecting
						: connectionStatus == ConnectionRequestStatus.Disconnecting
							? GeneratedResources.StatusDisconnecting
							: GeneratedResources.StatusDisconnected;
			}
			return Binding.DoNothing;
		}


		/// <summary>
		/// Method not implemented.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>The converted value.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way converter; a TwoWay binding throws here.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the converter instance for the markup extension.
		/// </summary>
		/// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
		/// <returns>The <see cref="ConnectionRequestStatusToMessageConverter"/> instance.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Returned as its own instance so the converter can be written inline in XAML without
			// a resource entry.
			return this;
		}
	}
}
