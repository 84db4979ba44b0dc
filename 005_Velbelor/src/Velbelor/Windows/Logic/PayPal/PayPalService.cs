/*
 * Starts a PayPal purchase for a device, then waits for one local HTTP request that signals the
 * purchase has ended. GetPaypalUrl posts the package as UTF-8 JSON to a backend address built from
 * Utility.BackendEndpoint and the device id, and returns the reply's redirect_url as a Uri.
 * StartListeningForPurchaseCompletion serves a single request on the given local port and answers
 * it with a fixed UTF-8 page. It then stops listening and raises PurchaseIsDone, so a handler has
 * to be attached before that request arrives.
 */
namespace Velbelor.Windows.Logic.PayPal
{
	using Strings = MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE;
	using ProtectionRuntime = GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA;
	using System;
	using System.Net;
	using System.Text;
	using Velbelor.Windows.Logic.Network;
	using Foundation.Logger;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using System.Net.Http;

	/// <summary>
	/// The pay pal service.
	/// </summary>
	public class PayPalService : IPayPalService
	{
		#region Public Events

		/// <summary>
		/// The purchase is done.
		/// </summary>
		public event Action PurchaseIsDone;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		///     Initializes a new instance of the <see cref="PayPalService" /> class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PayPalService()
		{
			ProtectionRuntime.MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG();
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// The get paypal url.
		/// </summary>
		/// <param name="deviceId">
		/// The device id.
		/// </param>
		/// <param name="packageId">
		/// The package id.
		/// </param>
		/// <returns>
		/// The <see cref="Uri"/>.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Uri GetPaypalUrl(string deviceId, int packageId)
		{
			var networkService = new NetworkService(Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(27862), Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(27862), string.Empty);
			string package = new Order(packageId).ToJson();
			// The format string receives Utility.BackendEndpoint and deviceId, in that order.
			var uri = new Uri(string.Format(Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29532), Utility.BackendEndpoint, deviceId));
			// The reply is parsed as a JSON object and read dynamically, so a reply without
			// redirect_url throws when ToString is reached.
			dynamic obj = JObject.Parse(networkService.SendRequest(uri, HttpMethod.Post, Encoding.UTF8.GetBytes(package)));
			return new Uri(obj.redirect_url.ToString());
		}

		/// <summary>
		/// Starts listening for the purchase completion.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public async void StartListeningForPurchaseCompletion(int port)
		{
			var listener = new HttpListener();
			listener.Prefixes.Add(Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(38358) + port + Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(38396));
			listener.Start();
			// Only one request is awaited, and the rest of the method runs once, after that
			// request arrives.
			var context = await listener.GetContextAsync();

			//To Display Response
			var response = context.Response;
			response.ContentType = Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(38430);

			string responseString = Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(38452);

			response.ContentEncoding = Encoding.UTF8;

			var buffer = Encoding.UTF8.GetBytes(responseString);
			// The length is the encoded byte count, not the string length, so multi-byte
			// characters are counted correctly.
			response.ContentLength64 = buffer.Length;
			using (var output = response.OutputStream)
			{
				output.Write(buffer, 0, buffer.Length);
			}

			listener.Stop();
			
			this.PurchaseIsDone();
		}

		#endregion
	}
}
