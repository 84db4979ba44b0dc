using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Foundation.Vpn
{
	/// <summary>
	/// Vpn servers configuration.
	/// </summary>
	[DataContract]
	public sealed class ServersConfiguration
	{
		/// <summary>
		/// Default instance.
		/// </summary>
		public static readonly ServersConfiguration Default = new ServersConfiguration();

		/// <summary>
		/// Starts as an empty array, so Domains is never null unless an initializer assigns null.
		/// </summary>
		private readonly ICollection<Uri> domains;

		// This constructor is for serialization.
		public ServersConfiguration()
		{
			this.domains = Array.Empty<Uri>();
		}

		/// <summary>
		/// Gets vpn domain collection.
		/// </summary>
		[DataMember(Name = "domains", IsRequired = true)]
		public ICollection<Uri> Domains
		{
			get { return this.domains; }
			// Init-only, so the list is fixed once the object is built or deserialized.
			init { this.domains = value; }
		}
	}

}
