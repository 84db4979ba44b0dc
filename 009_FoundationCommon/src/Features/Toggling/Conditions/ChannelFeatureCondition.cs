namespace Foundation.Common.Features.Toggling.Conditions
{
    #region Using Directives


    using Annotations;
    
    #endregion

    /// <summary>
    /// Represents a feature evaluation condition that is satisfied if the current instance of this application is associated with the configured <see cref="Channel"/>.
    /// </summary>
    public sealed class ChannelFeatureCondition : IFeatureCondition
    {
        #region  Variables

        /// <summary>
        /// Stores the value of the <see cref="Channel"/> property.
        /// </summary>
        private readonly string channel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelFeatureCondition"/> class.
        /// </summary>
        /// <param name="channel">
        /// Specifies the feature availability channel.
        /// </param>
        public ChannelFeatureCondition(string channel)
        {
            // The channel is checked once here, so the Channel property is never empty on a
            // constructed instance.
            Check.NotEmpty(channel, "channel");

            // This class only stores the channel. The comparison with the running build's channel
            // is done by whatever code evaluates conditions.
            this.channel = channel;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value of the <see cref="Channel"/> condition.
        /// </summary>
        public string Channel
        {
            get
            {
                return this.channel;
            }
        }
        #endregion
    }
}
