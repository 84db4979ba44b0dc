using System;
using System.Collections.Generic;
using Foundation.Common.Data;
using Foundation.Vpn.Sdk;

namespace Velbelor.Tests
{
	// The product a test registry is built for (ServiceRegistryBuilder takes one).
	internal sealed class TestProductInstance : IProductInstance
	{
		public string FullImageName => "test.exe";
		public string DisplayName => "Test";
		public string PrimaryCanonicalName => "Test";
		public ICollection<string> AlternativeCanonicalNames => new[] { "Test" };
		public string Brand => "Test";
		public Version Version => new Version( 1, 0 );
		public int Release => 1;
		public string PackageId => "test";
		public IValueProvider<string> Channel => null;
		public IValueProvider<string> ServiceDiscoveryChannel => null;
		public IValueProvider<string> Tag => null;
		public IValueProvider<string> DeviceHash => null;
	}
}
