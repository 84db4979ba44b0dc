using System;
using Foundation.Annotations;

namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// Makes a service module of a registration method.
    /// </summary>
    public static class ServiceModule
    {
        public static IServiceModule Create(Action<IServiceRegistrar> register)
        {
            Check.NotNull(register, nameof(register));

            return new DelegateModule(register);
        }

        private sealed class DelegateModule : IServiceModule
        {
            private readonly Action<IServiceRegistrar> register;

            public DelegateModule(Action<IServiceRegistrar> register)
            {
                this.register = register;
            }

            public void Register(IServiceRegistrar registrar) => this.register(registrar);
        }
    }
}
