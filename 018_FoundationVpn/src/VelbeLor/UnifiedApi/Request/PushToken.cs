/*
 * Creates the protobuf file descriptor for the PushToken request a single time, the first time
 * this static class is used, and keeps the message descriptor and accessor table behind the
 * PushToken message and its Builder. Control runs from the static constructor, which decodes the
 * embedded descriptor, into the ProtocolBuffers runtime. The runtime links it to the DeviceInfo
 * file descriptor and then invokes the assigner that fills the static fields.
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
        public static class PushToken
        {
            #region Static variables
            /// <summary>
            /// Stays null until the assigner runs; it then holds the first message type of the
            /// built file.
            /// </summary>
            internal static pbd::MessageDescriptor internal__static_proto_api_request_PushToken__Descriptor;
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.PushToken, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.PushToken.Builder> internal__static_proto_api_request_PushToken__FieldAccessorTable;
            #endregion

            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            static PushToken()
            {
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "CiFwcm90by9hcGkvcmVxdWVzdC9QdXNoVG9rZW4ucHJvdG8SEXByb3RvLmFw",
                            "aS5yZXF1ZXN0Ghpwcm90by9hcGkvRGV2aWNlSW5mby5wcm90byJWCglQdXNo",
                            "VG9rZW4SKQoKRGV2aWNlSW5mbxgBIAIoCzIVLnByb3RvLmFwaS5EZXZpY2VJ",
                            "bmZvEg0KBXRva2VuGAIgAigJEg8KB3R6X25hbWUYAyACKAk="));
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    descriptor = root;
                    internal__static_proto_api_request_PushToken__Descriptor = Descriptor.MessageTypes[0];
                    // DeviceInfo, Token and TzName, in that order, line up by position with the
                    // descriptor's fields for reflection on PushToken and PushToken.Builder.
                    internal__static_proto_api_request_PushToken__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.PushToken, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.PushToken.Builder>(internal__static_proto_api_request_PushToken__Descriptor,
                                    new string[] { "DeviceInfo", "Token", "TzName", });
                    return null;
                };
                // Accessing DeviceInfo.Descriptor runs that class's static constructor, so its
                // descriptor exists when this one is linked.
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// No extensions are registered; the body is empty.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }

        #endregion
    }
}
