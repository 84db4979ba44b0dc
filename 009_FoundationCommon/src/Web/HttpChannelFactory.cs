using Foundation.Annotations;

namespace Foundation.Common.Web
{
    /// <summary>
    /// Creates an instance of the default <see cref="HttpChannel"/>.
    /// </summary>
    public sealed class HttpChannelFactory : IHttpChannelFactory
    {
        private readonly IHttpChannelMessageHandlerFactory _messageHandlerFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpChannelFactory" /> class.
        /// </summary>
        /// <param name="messageHandlerFactory">The message handler factory.</param>
        /// /// <exception cref="ArgumentNullException">If <paramref name="messageHandlerFactory"/> is <see langword="null"/>.</exception>
        public HttpChannelFactory([NotNull] IHttpChannelMessageHandlerFactory messageHandlerFactory)
        {
            // Fails at construction rather than later, when the first channel is created, if no
            // handler factory is supplied.
            _messageHandlerFactory = Check.NotNull(messageHandlerFactory, nameof(messageHandlerFactory));
        }

        /// <summary>
        /// Creates a new instance of the concrete HTTP channel implementation.
        /// </summary>
        /// <param name="baseAddress">The address to use for HTTP communications.</param>
        /// <param name="parameters">The channel parameters.</param>
        /// <returns>An instance to be used for HTTP communication.</returns>
        public HttpChannel Create(System.Uri baseAddress, ChannelParameters parameters)
        {
            // Every channel created here shares the same handler factory instance, so that factory
            // must cope with being used by several channels. Each call builds a new channel and
            // performs no caching.
            return new HttpChannel(baseAddress, _messageHandlerFactory, parameters);
        }
    }
}
