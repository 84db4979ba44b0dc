/*
 * Creates one builder for each kind of analytics hit. Each method first passes every required
 * string argument to Annotations.Check.NotEmpty and only then constructs the builder, so no
 * builder made here starts with an empty required value. The class keeps no state, and each call
 * returns a new, independent builder. The exception builder takes no arguments, so nothing is
 * checked before it is created.
 */
using System.Diagnostics.CodeAnalysis;
using Foundation.Analytics.GA.Builder;

namespace Foundation.Analytics.GA
{
    /// <summary>
    /// Фабрика аналитических данных.
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantInheritdocConventionCommentWithinDeclaration", Justification = "Наследованные различные сводки.")]
    internal sealed class AnalyticsHitFactory : IAnalyticsHitFactory
    {
        /// <inheritdoc/>
        public EventHitBuilder Event(string category, string action)
        {
            // Both category and action are required. The checks run in parameter order, so when
            // both are empty the error names category.
            Annotations.Check.NotEmpty(category, nameof(category));
            Annotations.Check.NotEmpty(action, nameof(action));

            return new EventHitBuilder(category, action);
        }

        /// <inheritdoc/>
        public TransactionHitBuilder Transaction(string transactionId)
        {
            // The transaction id is the only required value for a transaction hit.
            Annotations.Check.NotEmpty(transactionId, nameof(transactionId));

            return new TransactionHitBuilder(transactionId);
        }

        /// <inheritdoc/>
        public ItemHitBuilder Item(string transactionId, string itemName)
        {
            // An item hit repeats the transaction id alongside its own name. Both values must be
            // non-empty.
            Annotations.Check.NotEmpty(transactionId, nameof(transactionId));
            Annotations.Check.NotEmpty(itemName, nameof(itemName));

            return new ItemHitBuilder(transactionId, itemName);
        }

        /// <inheritdoc/>
        public SocialHitBuilder Social(string network, string action, string target)
        {
            // All three social values are required, and they are checked in the order network,
            // action, target.
            Annotations.Check.NotEmpty(network, nameof(network));
            Annotations.Check.NotEmpty(action, nameof(action));
            Annotations.Check.NotEmpty(target, nameof(target));

            return new SocialHitBuilder(network, action, target);
        }

        /// <inheritdoc/>
        public TimingHitBuilder Timing(string category, string variable, long time)
        {
            Annotations.Check.NotEmpty(category, nameof(category));
            Annotations.Check.NotEmpty(variable, nameof(variable));

            // The time value goes through unchecked, so zero or negative values reach the builder
            // as given.
            return new TimingHitBuilder(category, variable, time);
        }

        /// <inheritdoc/>
        public PageViewHitBuilder PageView(string location)
        {
            // This overload takes the page as one location value. The next overload takes it as a
            // separate host and path.
            Annotations.Check.NotEmpty(location, nameof(location));

            return new PageViewHitBuilder(location);
        }

        /// <inheritdoc/>
        public PageViewHitBuilder PageView(string host, string path)
        {
            Annotations.Check.NotEmpty(host, nameof(host));
            Annotations.Check.NotEmpty(path, nameof(path));

            return new PageViewHitBuilder(host, path);
        }

        /// <inheritdoc/>
        public ScreenViewHitBuilder ScreenView(string screen)
        {
            Annotations.Check.NotEmpty(screen, nameof(screen));

            return new ScreenViewHitBuilder(screen);
        }

        /// <inheritdoc/>
        public ExceptionHitBuilder Exception()
        {
            // There are no arguments to check, so the builder is created directly.
            return new ExceptionHitBuilder();
        }
    }
}
