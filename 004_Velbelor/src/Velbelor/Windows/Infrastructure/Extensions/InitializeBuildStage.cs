namespace Velbelor.Windows.Infrastructure.Extensions
{
    using Foundation.Composition;
    using Foundation.Annotations;
    using Unity.Builder;
    using Unity.Strategies;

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

        public override void PostBuildUp(ref BuilderContext context)
        {
            context.RequireNotNull(nameof(context));
            // The check uses the type that was built and matches the interface by simple name.
            if (context.Type.GetInterface(nameof(IInitializable)) == null)
            {
                return;
            }

            ((IInitializable)context.Existing).Initialize();
        }
    }
}
