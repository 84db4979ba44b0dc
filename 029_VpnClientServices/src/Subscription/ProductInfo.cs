/*
 * Copies a subscription Product into a flat, mutable set of display values: id, trial flag,
 * duration in months, price strings, save-percent text and web link. The internal parameterless
 * constructor lets code in the assembly fill the properties by hand.
 */
namespace Velbelor.Windows.Services.Subscription
{
	using System;
	using Foundation.Common.Rpc.Subscription;
	using Foundation.Extensions;
	using Annotations = Foundation.Annotations;

	public sealed class ProductInfo
	{
		public ProductInfo(Product product)
		{
			// A null product fails here, before any of its members are read.
			Annotations.Check.NotNull(product, "product");

			Id = product.Id;
			IsOptionTrial = product.IsOptinTrial;
			DurationMonths = product.Duration.Months;
			PricePerMonth = product.Price.PerMonth;
			PriceTotal = product.Price.Total;
			SavePercent = product.SavePercent;
			LinkToWeb = product.LinkToWeb;
		}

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
