namespace Foundation.Common.Processor;

/// <summary>
/// Classifies a logical processor as a Performance (P) core or an
/// Efficiency (E) core.
/// </summary>
public enum EfficiencyClass
{
    /// <summary>
    /// Logical processor is on an Efficiency (E) core.
    /// </summary>
    ECore = 0,

    /// <summary>
    /// Logical processor is on a Performance (P) core.
    /// </summary>
    PCore = 1,
}
