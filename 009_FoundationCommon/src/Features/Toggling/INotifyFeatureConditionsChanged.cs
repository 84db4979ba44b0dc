namespace Foundation.Common.Features.Toggling;

using System;

/// <summary>
/// Defines content that notifies when to recheck associated features.
/// </summary>
public interface INotifyFeatureConditionsChanged
{
    /// <summary>
    /// Notifies when the conditions associated with
    /// this instance are changed.
    /// </summary>
    event EventHandler ConditionsChanged;
}
