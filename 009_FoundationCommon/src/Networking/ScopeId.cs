/*
 * Unpacks a 32-bit scope identifier into its zone and level while keeping the whole raw word.
 */
namespace Foundation.Common.Networking;

#region Using Directives


#endregion

public sealed record ScopeId
{

#region Instance Fields

private readonly int value;
private readonly int zone;
private readonly ScopeLevel level;

#endregion

#region Constructors and Finalizer

internal ScopeId(uint value)
{
    this.value = unchecked((int) value);
    zone = unchecked((int) (value & 0x0FFFFFFF));
    // The top four bits give the level: 0x20000005 yields level 2 and zone 5.
    level = (ScopeLevel) unchecked((int) ((value >> 28) & 0x0F));
}
#endregion

#region Instance Properties

public int Value => value;

public int Zone => zone;

public ScopeLevel Level => level;
#endregion
}
