/*
 * Represents a purchase request for one package and produces its JSON body. The package id is kept
 * in a private field behind the PackageId property, which Json.NET writes under the key
 * package_id. ToJson serializes an h<Order> built from this instance rather than the order itself.
 */
namespace Velbelor.Windows.Logic.PayPal
{
	using ProtectionRuntime = GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA;


	/// <summary>
	/// The order.
	/// </summary>
	public sealed class Order
	{
		private int packageId;

		/// <summary>
		///     Initializes a new instance of the <see cref="Order" /> class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Order(int packageId)
		{
			ProtectionRuntime.MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG();
			// Assigned through the property, so the stored value is the one that ToJson
			// serializes.
			this.PackageId = packageId;
		}

		/// <summary>
		/// Gets or sets package id.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("package_id")]
		public int PackageId
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.packageId;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.packageId = value;
			}
		}

		/// <summary>
		/// To the json.
		/// </summary>
		/// <returns>
		/// The <see cref="string"/>.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string ToJson()
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(new h<Order>(this));
		}
	}
}
