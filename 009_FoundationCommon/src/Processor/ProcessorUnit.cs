using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using Foundation.Annotations;
using Foundation.Common.Instrumentation;

namespace Foundation.Common.Processor;

/// <summary>
/// Represents a processor unit.
/// </summary>
[WmiClass(Name = "Win32_Processor")]
public sealed record ProcessorUnit
{
    /// <summary>
    /// Gets architecture used by the processor.
    /// </summary>
    /// <value>The architecture.</value>
    [WmiProperty(Name = "Architecture")]
    public ProcessorArchitecture Architecture { get; init; }

    /// <summary>
    /// Creates a new instance of processor information.
    /// </summary>
    /// <param name="raw">The raw management object.</param>
    /// <returns>
    /// A <see cref="ProcessorUnit"/> that contains information about the processor provided by the management object.
    /// </returns>
    public static ProcessorUnit Create(ManagementBaseObject raw)
    {
        raw.NotNull();

        // Convert.ToInt32 accepts whatever numeric type the property carries; a null value becomes
        // 0, and an undefined code is cast without validation.
        var architecture = (ProcessorArchitecture)
            Convert.ToInt32(raw.Properties["Architecture"].Value, CultureInfo.InvariantCulture);
        return new ProcessorUnit() { Architecture = architecture };
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash
    /// table.
    /// </returns>
    public override int GetHashCode()
    {
        // Unchecked lets the multiplication wrap on overflow instead of throwing in checked
        // builds.
        unchecked
        {
            // EqualityContract is mixed in so records of different runtime types hash differently
            // even with equal Architecture; equality still compares only these members, keeping
            // hashes consistent.
            return (
                    EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295
                    + EqualityComparer<ProcessorArchitecture>.Default.GetHashCode(Architecture)
                );
        }
    }
}
