/*
 * Builds a VPN service-discovery configuration from a collection of sections. It picks a main
 * section and reads its custom data for the in-tunnel flag and a normalized source name.
 */
using Foundation.Annotations;
using Foundation.Bcl.UseCaseScopes;
using Foundation.ServiceDiscovery;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

#nullable enable
namespace Foundation.Vpn;

public sealed record VpnServiceDiscoveryConfiguration
{
    public bool UnifiedSd { get; init; }

    public bool InTunnel { get; init; }

    public string Source { get; init; } = string.Empty;

    public IEnumerable<ISection> Sections { get; init; } = Array.Empty<ISection>();

    public static VpnServiceDiscoveryConfiguration Create(IReadOnlyCollection<ISection> sections, SectionKey mainSectionKey)
    {
        Check.NotNull(sections, nameof(sections));
        Check.NotNull(mainSectionKey, nameof(mainSectionKey));

        // The main section is the one whose key matches; if none match, the first section is used.
        // SingleOrDefault throws when several sections match, and First throws on an empty
        // collection.
        var mainSection = sections.SingleOrDefault(section => section.SectionKey == mainSectionKey) ?? sections.First();

        return new()
        {
            Sections = sections,
            InTunnel = mainSection.CustomData.IsInTunnel(),
            Source = GetSource(mainSection.CustomData)
        };
    }

    /// <summary>
    /// Maps the raw source to a shortened main-service key. "GALAXY" and "debug" pass through
    /// unchanged, while an unknown or absent source yields an empty string.
    /// </summary>
    internal static string GetSource(SectionCustomData customData) =>
        customData.TryGetSource(out var source) ? source switch
        {
            "usd2" => UnifiedSdSectionKeys.MainService.Shortened ,
            "a8s" => DefaultDiscoverySectionKeys.MainService.Shortened ,
            "GALAXY" => "GALAXY",
            "debug" => "debug",
            _ => string.Empty,
        } : string.Empty;
}
