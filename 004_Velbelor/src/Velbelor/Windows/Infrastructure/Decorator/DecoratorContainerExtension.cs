namespace Velbelor.Windows.Infrastructure.Decorator
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Unity.Builder;
    using Unity.Events;
    using Unity.Extension;
    using Unity.Resolution;
    using Unity.Strategies;

    /// <summary>
    /// Lets a later mapping of an interface wrap the earlier one: when the type now mapped to an
    /// interface takes that interface in its constructor, it is given the type mapped before it
    /// (ServicesModule maps IConnectionService to ConnectionService, then to CurrentLocationService).
    /// </summary>
    public sealed class DecoratorContainerExtension : UnityContainerExtension
    {
        // Per interface, the type it was last mapped to.
        private readonly Dictionary<Type, Type> _mapped = new Dictionary<Type, Type>();

        // Per decorator, the interface it takes and the type that stands behind it.
        private readonly Dictionary<Type, KeyValuePair<Type, Type>> _decorated = new Dictionary<Type, KeyValuePair<Type, Type>>();

        /// <inheritdoc />
        protected override void Initialize()
        {
            Context.Registering += OnRegistering;
            Context.Strategies.Add(new DecoratorBuildStrategy(_decorated), UnityBuildStage.PreCreation);
        }

        private void OnRegistering(object sender, RegisterEventArgs e)
        {
            if (e.TypeFrom == null || !e.TypeFrom.IsInterface || e.TypeTo == null || e.TypeTo == e.TypeFrom) return;

            if (_mapped.TryGetValue(e.TypeFrom, out var previous) && previous != e.TypeTo
                && e.TypeTo.GetConstructors().Any(c => c.GetParameters().Any(p => p.ParameterType == e.TypeFrom)))
            {
                _decorated[e.TypeTo] = new KeyValuePair<Type, Type>(e.TypeFrom, previous);
            }

            _mapped[e.TypeFrom] = e.TypeTo;
        }

        private sealed class DecoratorBuildStrategy : BuilderStrategy
        {
            private readonly Dictionary<Type, KeyValuePair<Type, Type>> _decorated;

            public DecoratorBuildStrategy(Dictionary<Type, KeyValuePair<Type, Type>> decorated)
            {
                _decorated = decorated;
            }

            /// <summary>
            /// Before a decorator is made, builds the type it wraps and hands that over for the
            /// decorator's own parameter of the interface type.
            /// </summary>
            public override void PreBuildUp(ref BuilderContext context)
            {
                if (context.Existing != null || !_decorated.TryGetValue(context.Type, out var decorated)) return;

                var inner = context.Resolve(decorated.Value, null);
                var decoratorOverride = new DependencyOverride(decorated.Key, inner).OnType(context.Type);
                context.Overrides = (context.Overrides ?? new ResolverOverride[0]).Concat(new[] { decoratorOverride }).ToArray();
            }
        }
    }
}
