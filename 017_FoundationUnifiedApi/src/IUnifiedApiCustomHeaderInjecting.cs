using System.Net.Http.Headers;

namespace Foundation.UnifiedApi
{
	/// <summary>
	/// Adds headers of its own to the content of every API request before it is posted.
	/// </summary>
	public interface IUnifiedApiCustomHeaderInjecting
	{
		void Inject(HttpContentHeaders headers);
	}
}
