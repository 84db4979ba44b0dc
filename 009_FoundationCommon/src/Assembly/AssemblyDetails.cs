/*
 * Immutable value holding an assembly's name, version, culture and public key token, as
 * AssemblyResolver parses them from a full assembly name before passing them to its callback.
 */
namespace Foundation.Common.Assembly;

using System;

public sealed record AssemblyDetails
{
    private readonly string name;
    private readonly Version version;
    private readonly string culture;
    private readonly string publicKeyToken;

    /// <summary>
    /// Stores the values exactly as given; nothing is validated, trimmed or normalised here.
    /// </summary>
    public AssemblyDetails(string name, Version version, string culture, string publicKeyToken)
    {
        this.name = name;
        this.version = version;
        this.culture = culture;
        this.publicKeyToken = publicKeyToken;
    }

    public string Name => this.name;

    public Version Version => this.version;

    public string Culture => this.culture;

    public string PublicKeyToken => this.publicKeyToken;
}
