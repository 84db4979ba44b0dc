/*
 * Builds the protobuf file descriptor for the Signout request a single time, on first access to
 * this static class, and exposes the message descriptor and field accessor table used by the
 * Signout message and its Builder. The static constructor decodes embedded descriptor bytes, and
 * the ProtocolBuffers runtime links them against the DeviceInfo file descriptor. The runtime then
 * calls the assigner, which writes the three static fields.
 */
#pragma warning disable 1591, 0612, 3021

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;

namespace Foundation.Vpn.VelbeLor.UnifiedApi.Request
{
    namespace Proto 
    {

        #region Static variables

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Signout
        {
            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_request_Signout__Descriptor;
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signout, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signout.Builder> internal__static_proto_api_request_Signout__FieldAccessorTable;
            #endregion

            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            /// <summary>
            /// The CLR runs this once, before any static member is used; an exception here makes
            /// every later access throw TypeInitializationException.
            /// </summary>
            static Signout()
            {
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "Ch9wcm90by9hcGkvcmVxdWVzdC9TaWdub3V0LnByb3RvEhFwcm90by5hcGku",
                            "cmVxdWVzdBoacHJvdG8vYXBpL0RldmljZUluZm8ucHJvdG8iNAoHU2lnbm91",
                            "dBIpCgpEZXZpY2VJbmZvGAEgAigLMhUucHJvdG8uYXBpLkRldmljZUluZm8="));
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    // Assigned first because the following line reads it back through Descriptor.
                    descriptor = root;
                    internal__static_proto_api_request_Signout__Descriptor = Descriptor.MessageTypes[0];
                    // DeviceInfo is the only property name, matched to the descriptor's first
                    // field.
                    internal__static_proto_api_request_Signout__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signout, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signout.Builder>(internal__static_proto_api_request_Signout__Descriptor,
                                    new string[] { "DeviceInfo", });
                    // Null means no extensions, so no reparse.
                    return null;
                };
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// Empty; calling it leaves the registry unchanged.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }
        #endregion
    }
}
