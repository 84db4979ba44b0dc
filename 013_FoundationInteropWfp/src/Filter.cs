namespace Foundation.Interop.Wfp
{
    using System;
    using System.Net;
    using Foundation.Annotations;

    /// <summary>
    /// Represents the rule that a network filter uses to match a condition.
    /// </summary>
    public sealed class Filter : WfpObject
    {
        /// <summary>
        /// Key that uniquely identifies the object.
        /// </summary>
        private Guid key;

        /// <summary>
        /// Gets or sets the layer that covers traffic.
        /// </summary>
        private Layer layer;

        /// <summary>
        /// Value that indicates where in the sub-layer that the filter should be placed.
        /// </summary>
        private WfpValue weight;

        /// <summary>
        /// Condition that has to be matched to activate the action.
        /// </summary>
        private Condition condition;

        /// <summary>
        /// Action to execute when a filter matches a condition.
        /// </summary>
        private FilterAction action;

        /// <summary>
        /// Session associated with this filter.
        /// </summary>
        private Session session;

        /// <summary>
        /// Gets or sets the key that uniquely identifies the object.
        /// </summary>
        public Guid Key
        {
            get { return this.key; }

            set
            {
                if (this.IsSealed())
                {
                    // Once a session is attached the filter counts as sealed, so the key can no
                    // longer change.
                    throw new InvalidOperationException("A filter cannot be changed once sealed.");
                }

                this.key = value;
            }
        }

        /// <summary>
        /// Gets the session associated with this filter.
        /// </summary>
        internal Session Session
        {
            get { return this.session; }
            // The setter does no sealed check, so assigning null here would make the filter
            // editable again.
            set { this.session = value; }
        }

        /// <summary>
        /// Gets or sets the layer that covers traffic.
        /// </summary>
        public Layer Layer
        {
            get
            {
                return this.layer;
            }

            set
            {
                this.ThrowIfSealed();

                this.layer = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates where in the sub-layer that the filter should be placed.
        /// </summary>
        public WfpValue Weight
        {
            get
            {
                return this.weight;
            }

            set
            {
                // Null is rejected before verification, so only a real value ever reaches the
                // range check.
                Check.NotNull(value, "value");

                // Verification runs before the sealed check, so a bad weight throws out of range
                // even on a sealed filter.
                FilterWeight.Verify(value);

                this.ThrowIfSealed();

                this.weight = value;
            }
        }

        /// <summary>
        /// Gets or sets the condition that has to be matched to activate the action.
        /// </summary>
        public Condition Condition
        {
            get
            {
                return this.condition;
            }

            set
            {
                // A sealed filter still rejects a null condition first, with a null-argument error
                // rather than a sealed one.
                Check.NotNull(value, "value");

                this.ThrowIfSealed();

                this.condition = value;
            }
        }

        /// <summary>
        /// Gets or sets the action to execute when a filter matches a condition.
        /// </summary>
        public FilterAction Action
        {
            get
            {
                return this.action;
            }

            set
            {
                this.ThrowIfSealed();

                this.action = value;
            }
        }

        /// <summary>
        /// Deletes a filter.
        /// </summary>
        public void Delete()
        {
            // Requires an attached session; on an unsealed filter Session is null and this call
            // cannot reach a session.
            this.Session.DeleteFilter(this);
        }

        internal void Seal(Session session)
        {
            // Sealing twice throws, so a filter can be bound to only one session.
            this.ThrowIfSealed();

            // Setting the session is the sealing step itself: IsSealed only tests that Session is
            // not null.
            this.Session = session;
        }

        /// <summary>
        /// Returns a value that indicates whether the filter is sealed (can no longer be edited).
        /// </summary>
        /// <returns>A value that indicates whether the filter is sealed (can no longer be edited).</returns>
        protected override bool IsSealed()
        {
            // Sealed means a session is attached; passing null to Seal would leave the filter
            // editable.
            return this.Session != null;
        }

        public Filter()
        {
            // always assume a new filter
            this.key = Guid.NewGuid();
            // Starts with the automatic weight, so an unset weight still passes verification.
            this.weight = FilterWeight.Automatic();
        }
    }

    /// <summary>
    /// Collects filter settings in any order and applies them all at once in Build.
    /// </summary>
    public sealed class FilterBuilder
    {
        /// <summary>
        /// Name of the filter (for display purposes).
        /// </summary>
        private string name;

        /// <summary>
        /// Filter description.
        /// </summary>
        private string description;

        /// <summary>
        /// The unique key.
        /// </summary>
        private Guid key;

        /// <summary>
        /// Gets or sets the layer that covers traffic.
        /// </summary>
        private Layer layer;

        /// <summary>
        /// Value that indicates where in the sub-layer that the filter should be placed.
        /// </summary>
        private WfpValue weight;

        /// <summary>
        /// Condition that has to be matched to activate the action.
        /// </summary>
        private Condition condition;

        /// <summary>
        /// Action to execute when a filter matches a condition.
        /// </summary>
        private FilterAction action;

        /// <summary>
        /// Initializes a new instance of the FilterBuilder class.
        /// </summary>
        private FilterBuilder()
        {
            this.name = string.Empty;
            this.description = string.Empty;
            this.key = Guid.NewGuid();
            this.weight = FilterWeight.Automatic();
        }

        /// <summary>
        /// Initializes a new instance of the FilterBuilder class.
        /// </summary>
        private FilterBuilder(string name)
        {
            // Same defaults as the parameterless constructor, with the name then overwritten by
            // the argument.
            this.name = string.Empty;
            this.description = string.Empty;
            this.key = Guid.NewGuid();
            this.weight = FilterWeight.Automatic();

            this.name = name;
        }

        /// <summary>
        /// Initializes a new instance of the FilterBuilder class.
        /// </summary>
        private FilterBuilder(string name, string description)
        {
            this.name = string.Empty;
            this.description = string.Empty;
            this.key = Guid.NewGuid();
            this.weight = FilterWeight.Automatic();

            this.name = name;
            this.description = description;
        }

        /// <summary>
        /// Creates a FilterBuilder instance.
        /// </summary>
        /// <returns>The created FilterBuilder.</returns>
        public static FilterBuilder Create()
        {
            return new FilterBuilder();
        }

        /// <summary>
        /// Creates a FilterBuilder instance with the specified name.
        /// </summary>
        /// <param name="name">Filter name.</param>
        /// <returns>The created FilterBuilder.</returns>
        public static FilterBuilder Create(string name)
        {
            Check.NotNull(name, "name");

            return new FilterBuilder(name);
        }

        /// <summary>
        /// Creates a FilterBuilder instance with the specified name and description.
        /// </summary>
        /// <param name="name">Filter name.</param>
        /// <param name="description">Filter description.</param>
        /// <returns>The created FilterBuilder.</returns>
        public static FilterBuilder Create(string name, string description)
        {
            Check.NotNull(name, "name");
            Check.NotNull(description, "description");

            return new FilterBuilder(name, description);
        }

        /// <summary>
        /// Sets the Key property.
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithKey(Guid key)
        {
            // No check here; any key, including one already in use, is taken as given.
            this.key = key;
            return this;
        }

        /// <summary>
        /// Sets the Name property.
        /// </summary>
        /// <param name="name">Filter name.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithName(string name)
        {
            this.name = Check.NotNull(name, "name");
            return this;
        }

        /// <summary>
        /// Sets the Description property.
        /// </summary>
        /// <param name="description">Filter description.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithDescription(string description)
        {
            this.description = Check.NotNull(description, "description");
            return this;
        }

        /// <summary>
        /// Sets the Weight property to WfpValue.
        /// </summary>
        /// <param name="weight">Weight value</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithWeight(WfpValue weight)
        {
            // Not verified or null-checked here; a bad or null weight only fails when Build
            // assigns it to the filter.
            this.weight = weight;
            return this;
        }

        /// <summary>
        /// Sets the Weight property to UInt8.
        /// </summary>
        /// <param name="weight">Weight value</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithWeight(byte weight)
        {
            // Throws at once for values above 0xF, unlike the WfpValue overload, which defers
            // checks to Build.
            this.weight = FilterWeight.Range(weight);
            return this;
        }

        /// <summary>
        /// Sets the Layer property.
        /// </summary>
        /// <param name="layer">Layer that covers traffic.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithLayer(Layer layer)
        {
            this.layer = layer;
            return this;
        }

        /// <summary>
        /// Sets the Action property.
        /// </summary>
        /// <param name="action">Filter action.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithPolicy(FilterAction action)
        {
            this.action = action;
            return this;
        }

        /// <summary>
        /// Sets the Condition property.
        /// </summary>
        /// <param name="condition">Condition that has to be matched to activate the action.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithCondition(Condition condition)
        {
            Check.NotNull(condition, "condition");

            // Each call ANDs onto what is already set, so conditions accumulate; e.g. an app path
            // then port 80 must both match.
            this.condition = this.condition == null ? condition : this.condition & condition;
            return this;
        }

        /// <summary>
        /// Sets the Condition by adding an app id condition.
        /// </summary>
        /// <param name="path">Application path.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithAppCondition(string path)
        {
            return this.WithCondition(Field.AleAppId == path);
        }

        /// <summary>
        /// Sets the Condition by adding a local ip address condition.
        /// </summary>
        /// <param name="address">Local IP address.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithLocalAddressCondition(IPAddress address)
        {
            return this.WithCondition(Field.LocalIPAddress == address);
        }

        /// <summary>
        /// Sets the Condition by adding a local ip address range condition.
        /// </summary>
        /// <param name="address">Local IP address.</param>
        /// <param name="mask">Prefix length of the range.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithLocalAddressRangeCondition(IPAddress address, byte mask)
        {
            return this.WithCondition(Field.LocalIPAddress.In(address, mask));
        }

        /// <summary>
        /// Sets the Condition by adding a remote ip address condition.
        /// </summary>
        /// <param name="address">Remote IP address.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithRemoteAddressCondition(IPAddress address)
        {
            return this.WithCondition(Field.RemoteIPAddress == address);
        }

        /// <summary>
        /// Sets the Condition by adding a remote ip address range condition.
        /// </summary>
        /// <param name="address">Remote IP address.</param>
        /// <param name="mask">Prefix length of the range.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithRemoteAddressRangeCondition(IPAddress address, byte mask)
        {
            return this.WithCondition(Field.RemoteIPAddress.In(address, mask));
        }

        /// <summary>
        /// Sets the Condition by adding an interface id condition.
        /// </summary>
        /// <param name="index">Interface index</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithNetworkInterfaceCondition(int index)
        {
            // An int cast to uint; a negative index wraps, e.g. -1 becomes 4294967295.
            return this.WithCondition(Field.InterfaceIndex == (uint)index);
        }

        /// <summary>
        /// Sets the Condition by adding a protocol type condition.
        /// </summary>
        /// <param name="protocolType">Protocol type (TCP/UDP)</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithProtocolCondition(System.Net.Sockets.ProtocolType protocolType)
        {
            return this.WithCondition(Field.IPProtocol == protocolType);
        }

        /// <summary>
        /// Sets the Condition by adding a local port condition.
        /// </summary>
        /// <param name="port">Local port number.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithLocalPortCondition(int port)
        {
            // The int is truncated to 16 bits, so 65616 becomes port 80 with no error.
            return this.WithCondition(Field.LocalPort == (ushort)port);
        }

        /// <summary>
        /// Sets the Condition by adding a remote port condition.
        /// </summary>
        /// <param name="port">Remote port number.</param>
        /// <returns>The FilterBuilder instance.</returns>
        public FilterBuilder WithRemotePortCondition(int port)
        {
            return this.WithCondition(Field.RemotePort == (ushort)port);
        }

        /// <summary>
        /// Builds a Filter instance.
        /// </summary>
        /// <returns>The created Filter.</returns>
        public Filter Build()
        {
            // Build throws if no condition was added, because the filter's Condition setter
            // rejects null.
            return new Filter
            {
                Key = this.key,
                Name = this.name,
                Description = this.description,
                Action = this.action,
                Condition = this.condition,
                Layer = this.layer,
                Weight = this.weight
            };
        }
    }
}
