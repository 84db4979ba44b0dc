namespace Velbelor.Windows.Infrastructure.Initialization
{
    using Extensions;
    using Foundation.Annotations;
    using Unity.Builder;
    using Unity.Extension;

    /// <summary>
    /// Extension for enabling calls to <see cref="IInitializable"/> during building up an object.
    /// </summary>
    [UsedImplicitly]
    public sealed class InitializableContainerExtension : UnityContainerExtension
    {
        /// <inheritdoc />
        protected override void Initialize()
        {
            // Added at post-initialization so Initialize runs after construction and injection
            // have completed.
            var injection = new InitializeBuildStage();
            Context.Strategies.Add(injection, UnityBuildStage.PostInitialization);
        }
    }
}
