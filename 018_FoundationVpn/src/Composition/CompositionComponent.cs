using System;
using Foundation.Annotations;

namespace Foundation.Composition
{
    /// <summary>
    /// Makes a component of a registration method.
    /// </summary>
    public static class CompositionComponent
    {
        public static ICompositionComponent Create(Action<ICompositionRegistrar> register)
        {
            Check.NotNull(register, nameof(register));

            return new DelegateComponent(register);
        }

        private sealed class DelegateComponent : ICompositionComponent
        {
            private readonly Action<ICompositionRegistrar> register;

            public DelegateComponent(Action<ICompositionRegistrar> register)
            {
                this.register = register;
            }

            public void Register(ICompositionRegistrar registrar) => this.register(registrar);
        }
    }
}
