/*
 * Sets up, once and on first use, the protobuf file descriptor for the RestorePassword request,
 * together with the message descriptor and reflection accessor table that the RestorePassword
 * message and its Builder depend on. The static constructor decodes an embedded serialized
 * descriptor, and the ProtocolBuffers runtime builds it using the DeviceInfo file descriptor as
 * its dependency. The assigner callback then records the results in the shared static fields.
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
        public static class RestorePassword
        {
            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_request_RestorePassword__Descriptor;
            /// <summary>
            /// Lets reflection-based field access find the DeviceInfo and Email properties on
            /// RestorePassword and its Builder.
            /// </summary>
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.RestorePassword, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.RestorePassword.Builder> internal__static_proto_api_request_RestorePassword__FieldAccessorTable;
            #endregion

            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            static RestorePassword()
            {
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "Cidwcm90by9hcGkvcmVxdWVzdC9SZXN0b3JlUGFzc3dvcmQucHJvdG8SEXBy",
                            "b3RvLmFwaS5yZXF1ZXN0Ghpwcm90by9hcGkvRGV2aWNlSW5mby5wcm90byJL",
                            "Cg9SZXN0b3JlUGFzc3dvcmQSKQoKRGV2aWNlSW5mbxgBIAIoCzIVLnByb3Rv",
                            "LmFwaS5EZXZpY2VJbmZvEg0KBWVtYWlsGAIgAigJ"));
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    // Assigned first because the following line reads it back through Descriptor.
                    descriptor = root;
                    internal__static_proto_api_request_RestorePassword__Descriptor = Descriptor.MessageTypes[0];
                    // The two names follow the descriptor's field order; a mismatch would pair
                    // accessors with the wrong fields.
                    internal__static_proto_api_request_RestorePassword__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.RestorePassword, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.RestorePassword.Builder>(internal__static_proto_api_request_RestorePassword__Descriptor,
                                    new string[] { "DeviceInfo", "Email", });
                    return null;
                };
                // The dependency array is read here, which runs DeviceInfo's static constructor
                // before this build.
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// Empty, so the registry gains nothing.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }

        #endregion
    }

}
