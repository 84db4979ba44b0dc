/*
 * Registers the navigation service with the Prism container and defines immutable holders for
 * navigation data: a request naming only a region, a request naming a region, target and
 * parameters, and the data of a failed navigation. Each holder checks its inputs in its
 * constructor through Guard. If a check fails, an ArgumentException or ArgumentNullException is
 * thrown and no instance is created. Every created instance therefore has non-empty names and
 * non-null parameters.
 */
using Velbelor.Windows.Infrastructure.Internal;
using Velbelor.Windows.Infrastructure.Navigation;
using CodeAnnotations;
using EncryptedStrings;
using Prism.Ioc;
using Prism.Modularity;
using RuntimeSupport;
using System;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Infrastructure
{
    public class InfrastructureModule : IModule
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InfrastructureModule()
        {
            ModuleInitializer.Ensure();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // As a singleton registration, every resolve of INavigationService from this container
            // gets the same NavigationService instance.
            containerRegistry.RegisterSingleton<INavigationService, NavigationService>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}

namespace Velbelor.Windows.Infrastructure.Navigation
{
    /// <summary>
    /// Describes a failed navigation. Region, target and parameters are checked in the constructor, so
    /// a created instance never holds a null or empty value for them; the error may be null.
    /// </summary>
    public sealed class NavigationFailedEventParameters
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NavigationFailedEventParameters(string region, string target, Prism.Regions.NavigationParameters parameters, Exception error)
        {
            ModuleInitializer.Ensure();
            // Checks run in field order, so a call with both region and target empty throws for
            // region only; each table lookup supplies the parameter name reported in the
            // exception.
            this.Region = Guard.NotNullOrEmpty(region, StringTable.Get(494));
            this.Target = Guard.NotNullOrEmpty(target, StringTable.Get(510));
            this.Parameters = Guard.NotNull<Prism.Regions.NavigationParameters>(parameters, StringTable.Get(526));
            this.Error = error;
        }

        public string Region { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        public string Target { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        public Prism.Regions.NavigationParameters Parameters { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        private Exception Error { [MethodImpl(MethodImplOptions.NoInlining)] get; }
    }
}

namespace Velbelor.Windows.Infrastructure.Internal
{
    internal class RegionRequest
    {
        private readonly string region;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegionRequest(string region)
        {
            ModuleInitializer.Ensure();
            // Uses the same check and parameter-name entry as the region checks in the other
            // types, so a bad region reports the same name whichever type rejected it.
            this.region = Guard.NotNullOrEmpty(region, StringTable.Get(494));
        }

        public string Region { [MethodImpl(MethodImplOptions.NoInlining)] get { return region; } }
    }

    internal sealed class NavigationRequest
    {
        private readonly string region;
        private readonly string target;
        private readonly Prism.Regions.NavigationParameters parameters;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NavigationRequest(string region, string target, Prism.Regions.NavigationParameters parameters)
        {
            ModuleInitializer.Ensure();
            this.region = Guard.NotNullOrEmpty(region, StringTable.Get(494));
            this.target = Guard.NotNullOrEmpty(target, StringTable.Get(510));
            // Null is rejected but an empty parameter collection is accepted; the reference
            // returned by Guard is stored as is, so later changes to that collection show through
            // Parameters.
            this.parameters = Guard.NotNull<Prism.Regions.NavigationParameters>(parameters, StringTable.Get(526));
        }

        public string Region { [MethodImpl(MethodImplOptions.NoInlining)] get { return region; } }
        public string Target { [MethodImpl(MethodImplOptions.NoInlining)] get { return target; } }
        public Prism.Regions.NavigationParameters Parameters { [MethodImpl(MethodImplOptions.NoInlining)] get { return parameters; } }
    }
}
