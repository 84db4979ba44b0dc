using System.Runtime.Serialization;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Foundation.Common.Serialization;
using Xunit;

namespace Velbelor.Tests.Foundation
{
	public class DataContainersTests
	{
		[DataContract]
		public sealed class Settings
		{
			[DataMember] public string Name { get; set; }
			[DataMember] public int Level { get; set; }
		}

		[Fact]
		public void DataContractValueIsStoredAsFormattedBytesAndReadBackByAnotherValuable()
		{
			var container = new MemoryDataContainer();
			container.CreateValuable( "Settings", new Settings() ).Value = new Settings { Name = "kill switch", Level = 2 };

			// The default hint (XML, compression on, not protected) gives bytes behind a header byte.
			Assert.Equal( 2 | ( (int)MarkupType.Xml << 2 ), container.Read<byte[]>( "Settings", null )[0] );
			var again = container.CreateValuable<Settings>( "Settings", null ).Value;
			Assert.Equal( "kill switch", again.Name );
			Assert.Equal( 2, again.Level );
		}

		[Fact]
		public void SecureValueIsStoredProtectedAndReadBack()
		{
			var container = new MemoryDataContainer();
			container.CreateSecureValuable( "Consumed", 0L ).Value = 42L;

			var stored = container.Read<byte[]>( "Consumed", null );
			Assert.NotNull( stored );
			Assert.NotEqual( System.BitConverter.GetBytes( 42L ), stored );
			Assert.Equal( 42L, container.CreateSecureValuable( "Consumed", 0L ).Value );
			Assert.Equal( 42L, container.ReadSecure( "Consumed", 0L ) );
		}

		[Fact]
		public void FormatterWritesHeaderForBytesAndPlainJsonForText()
		{
			var value = new Settings { Name = "a", Level = 1 };
			using( var bytes = new System.IO.MemoryStream() )
			using( var text = new System.IO.MemoryStream() )
			{
				Assert.Equal( StreamFormatType.ByteArray, ObjectFormatter.SerializeDataContract( value, bytes, ObjectFormatterHint.SecureOptimal ) );
				Assert.Equal( StreamFormatType.Utf8String, ObjectFormatter.SerializeDataContract( value, text, new ObjectFormatterHint( MarkupType.Json, MarkupCompression.Disable ) ) );

				var stored = bytes.ToArray();
				Assert.Equal( 1 | 2 | ( (int)MarkupType.Xml << 2 ), stored[0] );
				Assert.Equal( "a", ObjectFormatter.DeserializeDataContract<Settings>( stored ).Name );
				Assert.Equal( 1, ObjectFormatter.DeserializeDataContract<Settings>( System.Text.Encoding.UTF8.GetString( text.ToArray() ) ).Level );
			}
		}

		public interface INested : ICloneable<INested>, ISealable
		{
			string Name { get; set; }
		}

		public interface IOuter : ICloneable<IOuter>, ISealable
		{
			string Name { get; set; }
			INested Nested { get; set; }
		}

		public interface IManyNested : ISealable
		{
			INested A { get; set; }
			INested B { get; set; }
			INested C { get; set; }
			INested D { get; set; }
			INested E { get; set; }
			INested F { get; set; }
			INested G { get; set; }
			INested H { get; set; }
		}

		[Fact]
		public void ContractWhoseNestedContractWasNeverReadClones()
		{
			var outer = DataContract.Create<IOuter>();
			outer.Name = "a";

			Assert.Equal( "a", outer.Clone().Name );
		}

		[Fact]
		public void ContractWhoseNestedContractWasNeverReadCanSeal()
		{
			Assert.True( DataContract.Create<IOuter>().CanSeal );
		}

		[Fact]
		public void ContractWithManyNestedSealableContractsCanSeal()
		{
			var many = DataContract.Create<IManyNested>();
			many.A.Name = "a";
			many.H.Name = "h";

			Assert.True( many.CanSeal );
		}
	}
}
