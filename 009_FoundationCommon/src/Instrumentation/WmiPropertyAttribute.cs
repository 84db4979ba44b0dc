#region Usings

using System;
using System.Diagnostics.CodeAnalysis;
using Foundation.Annotations;

#endregion

namespace Foundation.Common.Instrumentation;

/// <summary>
/// Marks a member bound to a management property; without an explicit Name the member name is
/// presumably used.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
public sealed class WmiPropertyAttribute : Attribute
{
    private string? m_Name;

    /// <summary> Gets or sets the name. </summary>
    [DisallowNull]
    public string? Name
    {
        get => m_Name;
        set
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            m_Name = Check.NotEmpty(value, nameof(Name));
            // Assigning Name, even to the same text, flips this flag; a null or empty name is
            // rejected first.
            IsNameSetExplicitly = true;
        }
    }

    /// <summary> Gets a value indicating whether the name is set explicitly. </summary>
    [MemberNotNullWhen(true, nameof(Name))]
    public bool IsNameSetExplicitly { [MemberNotNullWhen(true, nameof(Name))] get; private set; }
}
