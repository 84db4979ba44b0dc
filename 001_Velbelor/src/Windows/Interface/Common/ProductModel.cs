/*
 * Adapts a subscription product from the RPC layer into a bindable model for a purchase button.
 * The constructor copies the product's fields. ButtonBrush and ButtonHint compute the button's
 * colour and caption hint from the offer flags and the saving percentage.
 */
using System;
using System.Windows.Media;
using Foundation.Common.Rpc;

namespace Velbelor.Windows.Interface.Common
{
    public class ProductModel
    {
        public string Id { get; set; }

        public string DurationName { get; set; }

        public bool IsOptionTrial { get; set; }

        public bool IsUniqueOffer { get; set; }

        public string SavePercent { get; set; }

        /// <summary>
        /// Each read returns a new brush: green for a unique offer, blue otherwise.
        /// </summary>
        public Brush ButtonBrush
        {
            get
            {
                if (IsUniqueOffer)
                {
                    return new SolidColorBrush(Color.FromRgb(38, 203, 99));
                }

                return new SolidColorBrush(Color.FromRgb(0, 90, 255));
            }
        }

        /// <summary>
        /// A saving percentage takes precedence over the unique-offer flag. For example,
        /// SavePercent "30" gives the formatted Save text even for a unique offer. A blank
        /// percentage gives the unique-offer text, or an empty string when the product is not a
        /// unique offer.
        /// </summary>
        public string ButtonHint
        {
            get
            {
                if (String.IsNullOrWhiteSpace(SavePercent))
                {
                    if (!IsUniqueOffer)
                    {
                        return string.Empty;
                    }

                    return VelbelorResources.ProductModel_UniqueOffer;
                }

                return string.Format(VelbelorResources.ProductModel_Save, SavePercent);
            }
        }

        public string Description { get; set; }

        public int Order { get; set; }

        public Uri LinkToWeb { get; set; }

        /// <summary>
        /// Only the duration's name is kept, so a product whose Duration is null throws here.
        /// </summary>
        public ProductModel(Foundation.Common.Rpc.Subscription.Product product)
        {
            Id = product.Id;
            IsOptionTrial = product.IsOptinTrial;
            IsUniqueOffer = product.IsUniqueOffer;
            Description = product.Description;
            DurationName = product.Duration.Name;
            SavePercent = product.SavePercent;
            Order = product.Order;
            LinkToWeb = product.LinkToWeb;
        }

        /// <summary>
        /// Leaves every property at its default: null strings and Uri, false flags and zero order.
        /// </summary>
        internal ProductModel()
        {
            
        }
    }
}
