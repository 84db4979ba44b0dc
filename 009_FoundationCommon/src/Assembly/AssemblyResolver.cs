/*
 * Hooks the current AppDomain's assembly-resolve event for as long as the object lives and splits
 * each requested full name into name, version, culture and token for the caller's callback. The
 * handler is added in the constructor and removed in Dispose, so the callback can be invoked until
 * then.
 */
namespace Foundation.Common.Assembly;

using System;
using System.Reflection;
using Foundation.Common.Extensions;
using Foundation.Annotations;

public sealed class AssemblyResolver : IDisposable
{
    private readonly Func<AssemblyDetails, Assembly?> callback;

    public AssemblyResolver(Func<AssemblyDetails, Assembly?> callback)
    {
        this.callback = Check.NotNull(callback);

        AppDomain.CurrentDomain.AssemblyResolve += this.OnCurrentDomain_AssemblyResolve;
    }

    public void Dispose()
    {
        AppDomain.CurrentDomain.AssemblyResolve -= this.OnCurrentDomain_AssemblyResolve;
    }

    private Assembly? OnCurrentDomain_AssemblyResolve(object? sender, ResolveEventArgs args)
    {
        //Split the full name into all its segments
        var fullNameSegments = args.Name.Split([", "], StringSplitOptions.RemoveEmptyEntries);
        // Names without all four comma-separated parts, such as a bare simple name, are declined
        // by returning null.
        if (fullNameSegments.Length < 4)
        {
            return null;
        }

        var name = fullNameSegments[0];
        var version = new Version(fullNameSegments[1].Replace("Version=", string.Empty));
        var culture = fullNameSegments[2].Replace("Culture=", string.Empty);
        var publicKeyToken = fullNameSegments[3].Replace("PublicKeyToken=", string.Empty);

        var details = new AssemblyDetails(name, version, culture, publicKeyToken);

        return this.callback(details);
    }
}
