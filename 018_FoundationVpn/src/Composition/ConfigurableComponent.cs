using System.Collections.Generic;
using Foundation.Annotations;

namespace Foundation.Composition
{
    /// <summary>
    /// A component that registers its own internal components first and then the components
    /// added to it.
    /// </summary>
    public class ConfigurableComponent : AggregatedComponent
    {
        private readonly List<ICompositionComponent> components = new List<ICompositionComponent>();

        public void AddComponent(ICompositionComponent component)
        {
            Check.NotNull(component, nameof(component));

            this.components.Add(component);
        }

        protected virtual IEnumerable<ICompositionComponent> EnumerateInternalComponents()
        {
            yield break;
        }

        protected sealed override IEnumerable<ICompositionComponent> EnumerateComponents()
        {
            foreach (ICompositionComponent component in this.EnumerateInternalComponents())
            {
                yield return component;
            }

            foreach (ICompositionComponent component in this.components)
            {
                yield return component;
            }
        }
    }
}
