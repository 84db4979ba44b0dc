/*
 * Builds the protobuf file descriptor for the Base request once, on first use of this static
 * class, and keeps the message descriptor and reflection accessor table that the Base message and
 * its Builder rely on. The static constructor decodes an embedded serialized descriptor and hands
 * it to the ProtocolBuffers runtime with the DeviceInfo file descriptor as its dependency. The
 * runtime then calls the assigner, which fills the shared static fields.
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
        public static class Base
        {
            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_request_Base__Descriptor;
            /// <summary>
            /// Each property name is paired by position with a field of the descriptor; here there
            /// is only DeviceInfo.
            /// </summary>
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Base, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Base.Builder> internal__static_proto_api_request_Base__FieldAccessorTable;
            #endregion
            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            static Base()
            {
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "Chxwcm90by9hcGkvcmVxdWVzdC9CYXNlLnByb3RvEhFwcm90by5hcGkucmVx",
                            "dWVzdBoacHJvdG8vYXBpL0RldmljZUluZm8ucHJvdG8iMQoEQmFzZRIpCgpE",
                            "ZXZpY2VJbmZvGAEgAigLMhUucHJvdG8uYXBpLkRldmljZUluZm8="));
                // Until the runtime calls this with the built file, Descriptor and both internal
                // fields stay null.
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    descriptor = root;
                    internal__static_proto_api_request_Base__Descriptor = Descriptor.MessageTypes[0];
                    internal__static_proto_api_request_Base__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Base, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Base.Builder>(internal__static_proto_api_request_Base__Descriptor,
                                    new string[] { "DeviceInfo", });
                    // Returning null means no extension registry is needed, so the bytes are not
                    // parsed a second time.
                    return null;
                };
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// Has an empty body, so the registry is left unchanged.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }

        #endregion

    }

}
