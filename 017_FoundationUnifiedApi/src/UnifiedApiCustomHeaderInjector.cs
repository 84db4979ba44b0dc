/*
 * Adds a ThrottlingDisabled header to outgoing content headers when the
 * UnifiedApiThrottlingDisable feature is on. The header's value is a token read from the system
 * data container. Inject is the interface entry point and only delegates to
 * InjectThrottlingDisable.
 */
using System;
using System.Net.Http.Headers;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Foundation.Sdk;
using Foundation.Common.Features;
using NLog;

namespace Foundation.UnifiedApi
{
	/// <summary>
	/// Suministra los encabezados personalizados para llamados al web api
	/// </summary>
	public class UnifiedApiCustomHeaderInjector : IUnifiedApiCustomHeaderInjecting
	{
		private static readonly ILogger Logger;

		private readonly IFeatureManager _featureManager;
		private readonly IDataContainerCatalog _containerCatalog;

		public UnifiedApiCustomHeaderInjector(IFeatureManager featureManager, IDataContainerCatalog containerCatalog)
		{
			Check.NotNull(featureManager, "featureManager");
			Check.NotNull(containerCatalog, "containerCatalog");

			_featureManager = featureManager;
			_containerCatalog = containerCatalog;
		}

		static UnifiedApiCustomHeaderInjector()
		{
			Logger = LogManager.GetCurrentClassLogger();
		}

		private bool RequiresDeactivateThrottling()
		{
			return _featureManager.IsFeatureEnabled(UnifiedApiFeature.UnifiedApiThrottlingDisable);
		}

		private string GetDisableThrottlingToken()
		{
			object value = null;

			// The container and key names must match, exactly as spelled, wherever the token is
			// stored. If the container opens but is null or holds no Token, value stays null and
			// null is returned.
			if (_containerCatalog.SystemDataContainer.TryOpenReadOnly("DisableThrotlingToken", out var container))
			{
				container?.TryRead("Token", typeof(string), out value);
				return (string) value;
			}

			// A missing container is only logged, and the empty string is still added as the
			// header value.
			Logger.Error("Token container obtaining error, attempt disable ignored");
			return string.Empty;
		}

		/// <summary>
		/// Agrega el encabezado para desactivar los chequeos de throttling en el servidor
		/// </summary>
		/// <param name="headers">
		/// Una opcion <see cref="HttpContentHeaders"/> donde se inyectan los encabezados personalizados
		/// </param>
		/// <returns>
		/// Una opcion <see cref="HttpContentHeaders"/> donde se inyectan los encabezados personalizados
		/// </returns>
		/// <remarks>
		/// El  encabezado de desactivacion de throttling no se inyecta si la feature flag
		/// UnifiedApiThrottlingDisable esta desactivada
		/// </remarks>
		public HttpContentHeaders InjectThrottlingDisable(HttpContentHeaders headers)
		{
			// Null headers pass straight through. The feature check runs before the lookup, and
			// Contains keeps an existing ThrottlingDisabled header from getting a second value,
			// since Add appends.
			if (headers != null && RequiresDeactivateThrottling() && !headers.Contains("ThrottlingDisabled"))
			{
				headers.Add("ThrottlingDisabled", GetDisableThrottlingToken());
				Logger.Trace("Injecting throttling header");
			}

			return headers;
		}		

		#region IUnifiedApiCustomHeaderInjecting Members

		public void Inject(HttpContentHeaders headers)
		{
			InjectThrottlingDisable(headers);	
		}	

		#endregion
	}
}
