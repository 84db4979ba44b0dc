// Stand-in for Prism.Unity.Wpf (Prism.Unity), written for this project: a Prism application on the
// Unity container (the served Unity package).
using System;
using System.Windows.Markup;
using Prism.Ioc;
using Prism.Unity.Ioc;
using Unity;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]

namespace Prism.Unity
{
	public abstract class PrismApplication : PrismApplicationBase
	{
		protected override IContainerExtension CreateContainerExtension() => new UnityContainerExtension();
	}

	public static class PrismIocExtensions
	{
		/// <summary>The Unity container behind a registry (or container extension) made by <see cref="PrismApplication"/>.</summary>
		public static IUnityContainer GetContainer(this IContainerRegistry containerRegistry)
			=> ((UnityContainerExtension)containerRegistry).Instance;
	}
}

namespace Prism.Unity.Ioc
{
	public class UnityContainerExtension : IContainerExtension
	{
		public UnityContainerExtension() : this(new UnityContainer())
		{
		}

		public UnityContainerExtension(IUnityContainer container)
		{
			Instance = container;
		}

		public IUnityContainer Instance { get; }

		public void RegisterInstance(Type type, object instance) => Instance.RegisterInstance(type, instance);

		public void RegisterSingleton(Type from, Type to) => Instance.RegisterSingleton(from, to);

		public void Register(Type from, Type to, string name) => Instance.RegisterType(from, to, name);

		public object Resolve(Type type) => Instance.Resolve(type);

		public object Resolve(Type type, string name) => Instance.Resolve(type, name);
	}
}
