using System.Collections.Generic;
using Foundation.Annotations;

namespace Foundation.Composition
{
    /// <summary>
    /// A component made of other components, registered in the order they are enumerated.
    /// </summary>
    public abstract class AggregatedComponent : ICompositionComponent
    {
        protected abstract IEnumerable<ICompositionComponent> EnumerateComponents();

        public void Register(ICompositionRegistrar registrar)
        {
            Check.NotNull(registrar, nameof(registrar));

            foreach (ICompositionComponent component in this.EnumerateComponents())
            {
                component.Register(registrar);
            }
        }
    }
}
