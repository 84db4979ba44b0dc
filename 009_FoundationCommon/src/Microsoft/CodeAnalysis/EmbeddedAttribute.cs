/*
 * Declares an internal marker attribute with no members, usable on any target.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute {}
}
