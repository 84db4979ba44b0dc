namespace Foundation.Interop.Wfp
{
    using System;

    /// <summary>
    /// Represents an object that specifies a filtering condition for a filter.
    /// </summary>
    public abstract class Field
    {
        /// <summary>
        /// Key that uniquely identifies the layer field.
        /// </summary>
        private readonly Guid fieldKey;

        /// <summary>
        /// Local IP address field.
        /// </summary>
        private static readonly IPAddr localIPAddress = new IPAddr(UnsafeNativeMethods.FWPM_CONDITION_IP_LOCAL_ADDRESS);

        /// <summary>
        /// Remote IP address field.
        /// </summary>
        private static readonly IPAddr remoteIPAddress = new IPAddr(UnsafeNativeMethods.FWPM_CONDITION_IP_REMOTE_ADDRESS);

        /// <summary>
        /// Source IP address field.
        /// </summary>
        private static readonly IPAddr sourceIPAddress = new IPAddr(UnsafeNativeMethods.FWPM_CONDITION_IP_SOURCE_ADDRESS);

        /// <summary>
        /// Destination IP Address field.
        /// </summary>
        private static readonly IPAddr destinationIPAddress = new IPAddr(UnsafeNativeMethods.FWPM_CONDITION_IP_DESTINATION_ADDRESS);

        /// <summary>
        /// Local port field.
        /// </summary>
        private static readonly PortField localPort = new PortField(UnsafeNativeMethods.FWPM_CONDITION_IP_LOCAL_PORT);

        /// <summary>
        /// Remote port field.
        /// </summary>
        private static readonly PortField remotePort = new PortField(UnsafeNativeMethods.FWPM_CONDITION_IP_REMOTE_PORT);

        /// <summary>
        /// Source port field.
        /// </summary>
        private static readonly PortField sourcePort = new PortField(UnsafeNativeMethods.FWPM_CONDITION_IP_SOURCE_PORT);

        /// <summary>
        /// Destination port field.
        /// </summary>
        private static readonly PortField destinationPort = new PortField(UnsafeNativeMethods.FWPM_CONDITION_IP_DESTINATION_PORT);

        /// <summary>
        /// Interface index field.
        /// </summary>
        private static readonly ItfIxField interfaceIndex = new ItfIxField(UnsafeNativeMethods.FWPM_CONDITION_INTERFACE_INDEX);

        /// <summary>
        /// Source interface index field.
        /// </summary>
        private static readonly ItfIxField sourceInterfaceIndex = new ItfIxField(UnsafeNativeMethods.FWPM_CONDITION_SOURCE_INTERFACE_INDEX);

        /// <summary>
        /// Destination interface index field.
        /// </summary>
        private static readonly ItfIxField destinationInterfaceIndex = new ItfIxField(UnsafeNativeMethods.FWPM_CONDITION_DESTINATION_INTERFACE_INDEX);

        /// <summary>
        /// Flags field.
        /// </summary>
        private static readonly FlagsField flags = new FlagsField(UnsafeNativeMethods.FWPM_CONDITION_FLAGS);

        /// <summary>
        /// Direction field.
        /// </summary>
        private static readonly DirectionField direction = new DirectionField(UnsafeNativeMethods.FWPM_CONDITION_DIRECTION);

        /// <summary>
        /// IP protocol field.
        /// </summary>
        private static readonly IPProtocolField ipProtocol = new IPProtocolField(UnsafeNativeMethods.FWPM_CONDITION_IP_PROTOCOL);

        /// <summary>
        /// Application id field.
        /// </summary>
        private static readonly AppIdField aleAppId = new AppIdField(UnsafeNativeMethods.FWPM_CONDITION_ALE_APP_ID);

        /// <summary>
        /// Initializes static members of the Field class.
        /// </summary>
        static Field()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Field class.
        /// </summary>
        /// <param name="fieldKey">Key that uniquely identifies this field.</param>
        protected Field(Guid fieldKey)
        {
            // The key is fixed for the life of the field, so each shared static instance always
            // names the same layer field.
            this.fieldKey = fieldKey;
        }

        /// <summary>
        /// Gets key that uniquely identifies this field.
        /// </summary>
        internal Guid FieldKey
        {
            // Internal so callers outside the assembly build conditions through the typed static
            // fields rather than raw keys.
            get { return this.fieldKey; }
        }

        /// <summary>
        /// Gets the local IP address field.
        /// </summary>
        public static IPAddr LocalIPAddress
        {
            // Each getter returns one shared instance created once by the static initializers, so
            // callers never get a fresh field object.
            get { return localIPAddress; }
        }

        /// <summary>
        /// Gets the remote IP address field.
        /// </summary>
        public static IPAddr RemoteIPAddress
        {
            get { return remoteIPAddress; }
        }

        /// <summary>
        /// Gets the source IP address field.
        /// </summary>
        public static IPAddr SourceIPAddress
        {
            get { return sourceIPAddress; }
        }

        /// <summary>
        /// Gets the destination IP address field.
        /// </summary>
        public static IPAddr DestinationIPAddress
        {
            get { return destinationIPAddress; }
        }

        /// <summary>
        /// Gets the local port field.
        /// </summary>
        public static PortField LocalPort
        {
            get { return localPort; }
        }

        /// <summary>
        /// Gets the remote port field.
        /// </summary>
        public static PortField RemotePort
        {
            get { return remotePort; }
        }

        /// <summary>
        /// Gets the source port field.
        /// </summary>
        public static PortField SourcePort
        {
            get { return sourcePort; }
        }

        /// <summary>
        /// Gets the destination port field.
        /// </summary>
        public static PortField DestinationPort
        {
            get { return destinationPort; }
        }

        /// <summary>
        /// Gets the interface index field.
        /// </summary>
        public static ItfIxField InterfaceIndex
        {
            // Interface index fields take an unsigned value, which is why the builder casts its
            // int index to uint before comparing.
            get { return interfaceIndex; }
        }

        /// <summary>
        /// Gets the source interface index field.
        /// </summary>
        public static ItfIxField SourceInterfaceIndex
        {
            get { return sourceInterfaceIndex; }
        }

        /// <summary>
        /// Gets the destination interface index field.
        /// </summary>
        public static ItfIxField DestinationInterfaceIndex
        {
            get { return destinationInterfaceIndex; }
        }

        /// <summary>
        /// Gets the flags field.
        /// </summary>
        public static FlagsField Flags
        {
            get { return flags; }
        }

        /// <summary>
        /// Gets the direction field.
        /// </summary>
        public static DirectionField Direction
        {
            get { return direction; }
        }

        /// <summary>
        /// Gets the IP protocol field.
        /// </summary>
        public static IPProtocolField IPProtocol
        {
            // Compared against a socket protocol type, as in the builder's protocol condition.
            get { return ipProtocol; }
        }

        /// <summary>
        /// Gets the ALE application identifier field.
        /// </summary>
        public static AppIdField AleAppId
        {
            // Compared against an application path string, as in the builder's app condition.
            get { return aleAppId; }
        }
    }
}
