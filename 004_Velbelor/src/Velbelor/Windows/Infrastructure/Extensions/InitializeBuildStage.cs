namespace Velbelor.Windows.Infrastructure.Extensions
{
    using Initialization;
    using JetBrains.Annotations;
    using Unity.Builder;
    using Unity.Builder.Strategy;

    /// <summary>
    /// Calls Initialize on objects whose requested type implements IInitializable, after the
    /// container has built them.
    /// </summary>
    internal sealed class InitializeBuildStage : BuilderStrategy
    {
// ReSharper disable once UnusedMember.Global
        [UsedImplicitly]
        public InitializeBuildStage()
        {
        }

        public override void PostBuildUp(IBuilderContext context)
        {
            context.RequireNotNull(nameof(context));
            // The check uses the build key type, which is the type that was requested, and matches
            // the interface by simple name.
            if (context.BuildKey.Type.GetInterface(nameof(IInitializable)) == null)
            {
                return;
            }

            ((IInitializable)context.Existing).Initialize();
        }
    }
}
