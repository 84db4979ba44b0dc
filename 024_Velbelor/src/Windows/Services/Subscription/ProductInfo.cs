/*
 * Copies a subscription product's values into a flat object with settable properties, pulling the
 * month count and the two price values up from the product's nested duration and price objects.
 */
using System;
using Foundation.Common.Rpc.Subscription;

namespace Velbelor.Windows.Services.Subscription
{
	/// <summary>
	/// Product information DTO
	/// </summary>
	public sealed class ProductInfo
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ProductInfo(Product product)
		{
			// The product must not be null, since each following line reads from it.
			Argument.Validate.Debug.IsNotNull(product, "product");

			Id = product.Id;
			IsOptionTrial = product.IsOptinTrial;
			DurationMonths = product.Duration.Months;
			PricePerMonth = product.Price.PerMonth;
			PriceTotal = product.Price.Total;
			SavePercent = product.SavePercent;
			LinkToWeb = product.LinkToWeb;
		}

		/// <summary>
		/// Leaves every property at its default (null strings and link, zero months, false trial
		/// flag) until set by internal code.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal ProductInfo()
		{
		}

		public string Id { get; set; }
		public int DurationMonths { get; set; }
		public string PriceTotal { get; set; }
		public string PricePerMonth { get; set; }
		public bool IsOptionTrial { get; set; }
		public string SavePercent { get; set; }
		public Uri LinkToWeb { get; set; }
	}
}
