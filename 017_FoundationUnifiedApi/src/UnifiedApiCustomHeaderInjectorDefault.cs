/*
 * Implements Inject as a no-op, so headers pass through unchanged and no feature or container
 * lookup happens.
 */
using System.Net.Http.Headers;

namespace Foundation.UnifiedApi
{
	/// <summary>
	/// Por defecto no inyecta nada en los <see cref="HttpContentHeaders"/>
	/// </summary>
	public class UnifiedApiCustomHeaderInjectorDefault: IUnifiedApiCustomHeaderInjecting
	{						
		#region IUnifiedApiCustomHeaderInjecting Members

		public void Inject(HttpContentHeaders headers)
		{
		}

		#endregion
	}
}
