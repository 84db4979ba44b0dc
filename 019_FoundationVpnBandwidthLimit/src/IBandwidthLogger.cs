using System;

namespace Foundation.Vpn.BandwidthLimit
{
  /// <summary>
  /// Service that can be passed to bandwidth 24 hours services.  This is an optional service.  
  /// The service gets its current configuration from an <see cref="T:Foundation.Vpn.BandwidthLimit.IBandwidthInfoConfigurationProvider" />.
  /// </summary>
  public interface IBandwidthLogger
  {
    /// <summary>
    /// Gets an indication of whether <see cref="M:Foundation.Vpn.BandwidthLimit.IBandwidthLogger.Trace(System.String)" /> is allowed for the current
    /// parameters.
    /// </summary>
    /// <value><c>true</c> if this instance this instance can log traces; otherwise, <c>false</c>.</value>
    bool IsTraceEnabled { get; }

    /// <summary>
    /// Tracees the specified message.
    /// </summary>
    /// <param name="message">The message.</param>
    void Trace(string message);

    /// <summary>
    /// Tracees the specified format provider.
    /// </summary>
    /// <param name="formatProvider">The format provider.</param>
    /// <param name="formatMessage">The format message.</param>
    /// <param name="argument">The argument.</param>
    void Trace(IFormatProvider formatProvider, string formatMessage, string argument);

    /// <summary>
    /// Tracees the specified format provider.
    /// </summary>
    /// <param name="formatProvider">The format provider.</param>
    /// <param name="formatMessage">The format message.</param>
    /// <param name="arg">The argument.</param>
    /// <typeparam name="T">Preserves argument type.</typeparam>
    void Trace<T>(IFormatProvider formatProvider, string formatMessage, T arg);

    /// <summary>
    /// Tracees the specified format provider.
    /// </summary>
    /// <param name="formatProvider">The format provider.</param>
    /// <param name="formatMessage">The format message.</param>
    /// <param name="arg1">The first argument.</param>
    /// <param name="arg2">The second argument.</param>
    /// <typeparam name="T1">Preserves type of the first argument.</typeparam>
    /// <typeparam name="T2">Preserves type of the second argument.</typeparam>
    void Trace<T1, T2>(IFormatProvider formatProvider, string formatMessage, T1 arg1, T2 arg2);

    /// <summary>
    /// Tracees the specified format provider.
    /// </summary>
    /// <param name="formatProvider">The format provider.</param>
    /// <param name="formatMessage">The format message.</param>
    /// <param name="arg1">The first argument.</param>
    /// <param name="arg2">The second argument.</param>
    /// <param name="arg3">The third argument.</param>
    /// <typeparam name="T1">Preserves type of the first argument.</typeparam>
    /// <typeparam name="T2">Preserves type of the second argument.</typeparam>
    /// <typeparam name="T3">Preserves type of the third argument.</typeparam>
    void Trace<T1, T2, T3>(IFormatProvider formatProvider, string formatMessage, T1 arg1, T2 arg2, T3 arg3);

    /// <summary>
    /// Tracees the specified format provider.
    /// </summary>
    /// <param name="formatProvider">The format provider.</param>
    /// <param name="formatMessage">The format message.</param>
    /// <param name="args">An array of argument objects.</param>
    void Trace(IFormatProvider formatProvider, string formatMessage, params object[] args);
  }
}
