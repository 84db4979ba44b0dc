using Foundation.Common.Features.Toggling;

namespace Foundation.Common.Features
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Provides data for the feature changed event handled by <see cref="IFeatureManager"/> instances.
    /// </summary>
    public class FeatureChangedEventArgs : EventArgs
    {
        #region Variables

        /// <summary>
        /// Stores the value of the <see cref="FeatureKey"/> property.
        /// </summary>
        private readonly FeatureKey featureKey;

        /// <summary>
        /// Stores the value of the <see cref="IsFeatureEnabled"/> property.
        /// </summary>
        private readonly bool isFeatureEnabled;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureChangedEventArgs"/> class
        /// using the specified <paramref name="featureKey"/> and <paramref name="isFeatureEnabled"/>.
        /// </summary>
        /// <param name="featureKey">
        /// Specifies the identifier for the feature being altered.
        /// </param>
        /// <param name="isFeatureEnabled">
        /// Specifies the current state of the corresponding feature.
        /// </param>
        public FeatureChangedEventArgs(FeatureKey featureKey, bool isFeatureEnabled)
        {
            // The key is copied by value; a default(FeatureKey) passed here carries a null key and
            // is not rejected.
            this.featureKey = featureKey;
            // This is a snapshot of the state when the event was raised, and it does not track
            // later changes to the feature.
            this.isFeatureEnabled = isFeatureEnabled;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value indicating the key of the feature being changed.
        /// </summary>
        public FeatureKey FeatureKey
        {
            // The returned key is a copy of the struct, so the caller cannot change the stored
            // value.
            get { return this.featureKey; }
        }

        /// <summary>
        /// Gets the value indicating whether the feature is currently enabled or disabled.
        /// </summary>
        public bool IsFeatureEnabled
        {
            // This value comes from the constructor and never changes after the event args are
            // created.
            get { return this.isFeatureEnabled; }
        }

        #endregion
    }
}
