// Stand-in for Prism.Core (Prism.Ioc), written for this project: the container abstraction the
// application and its modules register with and resolve from; Prism.Unity backs it with Unity.
using System;

namespace Prism.Ioc
{
	public interface IContainerProvider
	{
		object Resolve(Type type);

		object Resolve(Type type, string name);
	}

	public interface IContainerRegistry
	{
		void RegisterInstance(Type type, object instance);

		/// <summary>One shared <paramref name="to"/> instance serves every resolve of <paramref name="from"/>.</summary>
		void RegisterSingleton(Type from, Type to);

		/// <summary>A named registration; each resolve builds a new <paramref name="to"/>.</summary>
		void Register(Type from, Type to, string name);
	}

	public interface IContainerExtension : IContainerProvider, IContainerRegistry
	{
	}

	public static class ContainerExtensions
	{
		public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

		public static void RegisterInstance<T>(this IContainerRegistry registry, T instance) => registry.RegisterInstance(typeof(T), instance);

		public static void RegisterSingleton<T>(this IContainerRegistry registry) => registry.RegisterSingleton(typeof(T), typeof(T));

		public static void RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));
	}
}
