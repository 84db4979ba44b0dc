using System;

namespace Foundation.Common.Interop;

/// <summary>
/// Provides an interface for OLE marshaller.
/// </summary>
public interface IOleMarshaller
{
    /// <summary>
    /// Registers the interface.
    /// </summary>
    /// <param name="interfaceType">The interface type.</param>
    void Register(Type interfaceType);

    /// <summary>
    /// Unregisters the interface.
    /// </summary>
    void Unregister();
}
