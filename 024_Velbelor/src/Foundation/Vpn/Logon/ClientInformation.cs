namespace Foundation.Vpn.Logon
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using Foundation.Vpn.Sdk;

    /// <summary>
    /// Information about the client.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal sealed class ClientInformation
    {
        private readonly IProductInstance m_productInstance;
        private readonly string m_description;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClientInformation(IProductInstance productInstance, string description)
        {
            if (productInstance == null)
            {
                throw new ArgumentNullException("productInstance");
            }

            // An empty description is rejected as well as null, so the last slot of ToString is
            // never blank.
            if (string.IsNullOrEmpty(description))
            {
                throw new ArgumentException("The value must not be null or empty.", "description");
            }

            m_productInstance = productInstance;
            m_description = description;
        }

        /// <summary>
        ///     Gets the product instance.
        /// </summary>
        /// <value>The product instance.</value>
        private IProductInstance ProductInstance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_productInstance;
            }
        }

        /// <summary>
        ///     Gets the client id.
        /// </summary>
        /// <value>The client id.</value>
        private string ClientId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // This value, like the other properties, is read from the product instance on
                // every ToString call and is not cached.
                return ProductInstance.DeviceHash.Value;
            }
        }

        /// <summary>
        ///     Gets the application version.
        /// </summary>
        /// <value>The application version.</value>
        private string ApplicationVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ProductInstance.Version.ToString();
            }
        }

        /// <summary>
        ///     Gets the application id.
        /// </summary>
        /// <value>The application id.</value>
        private string ApplicationId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ProductInstance.PackageId;
            }
        }

        /// <summary>
        ///     Gets the description.
        /// </summary>
        /// <value>The description.</value>
        private string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_description;
            }
        }

        /// <summary>
        ///     Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Each value follows a fixed letter, and slots 1, 3 and 4 are always "-". The
            // invariant culture keeps the number 1 as "1". For example, with ClientId "abc",
            // version "1.2.3", PackageId "pkg" and description "desc", the result is
            // "e1-nabcc-v-r1.2.3ipkgsdesc".
            return
                string.Format(CultureInfo.InvariantCulture,
                              "e{0}{1}n{2}c{3}v{4}r{5}i{6}s{7}",
                              1,
                              "-",
                              ClientId,
                              "-",
                              "-",
                              ApplicationVersion,
                              ApplicationId,
                              Description);
        }
    }
}
