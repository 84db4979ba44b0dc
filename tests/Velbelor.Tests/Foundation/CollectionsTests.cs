using System.Linq;
using Foundation.Common.Collections;
using Xunit;

namespace Velbelor.Tests.Foundation
{
	public class CollectionsTests
	{
		[Fact]
		public void RingBufferKeepsNewestItemsOldestFirst()
		{
			var ring = new RingBufferCollection<int>( 3 );
			foreach( var i in new[] { 1, 2, 3, 4, 5 } ) ring.Push( i );

			Assert.Equal( new[] { 3, 4, 5 }, ring.ToArray() );
			Assert.True( ring.IsFull );
		}
	}
}
