/*
 * Builds the protobuf file descriptor for the SelfPush request once, on first use of this static
 * class, and keeps the message descriptor and reflection accessor table for the SelfPush message
 * and its Builder. The static constructor decodes an embedded descriptor, and the ProtocolBuffers
 * runtime builds it against the DeviceInfo file descriptor. The assigner then fills the shared
 * static fields.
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
        public static class SelfPush
        {
            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_request_SelfPush__Descriptor;
            /// <summary>
            /// Gives the SelfPush message and its Builder reflective access to their seven fields.
            /// </summary>
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.SelfPush, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.SelfPush.Builder> internal__static_proto_api_request_SelfPush__FieldAccessorTable;
            #endregion

            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            static SelfPush()
            {
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "CiBwcm90by9hcGkvcmVxdWVzdC9TZWxmUHVzaC5wcm90bxIRcHJvdG8uYXBp",
                            "LnJlcXVlc3QaGnByb3RvL2FwaS9EZXZpY2VJbmZvLnByb3RvIqYBCghTZWxm",
                            "UHVzaBIpCgpEZXZpY2VJbmZvGAEgAigLMhUucHJvdG8uYXBpLkRldmljZUlu",
                            "Zm8SEgoKbWVzc2FnZV9pZBgCIAIoCRIPCgV0aXRsZRgDIAIoCToAEgwKBGJv",
                            "ZHkYBCACKAkSDgoGYWN0aW9uGAUgAigJEhUKDWFjdGlvbl9wYXJhbXMYBiAB",
                            "KAkSFQoGc2lsZW50GAcgAigIOgVmYWxzZQ=="));
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    // Must be set before the next line, which reads it through the Descriptor
                    // property.
                    descriptor = root;
                    internal__static_proto_api_request_SelfPush__Descriptor = Descriptor.MessageTypes[0];
                    // Seven names, DeviceInfo through Silent, are paired in order with the
                    // descriptor's fields; adding a field to the descriptor means adding its
                    // property name at the matching position.
                    internal__static_proto_api_request_SelfPush__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.SelfPush, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.SelfPush.Builder>(internal__static_proto_api_request_SelfPush__Descriptor,
                                    new string[] { "DeviceInfo", "MessageId", "Title", "Body", "Action", "ActionParams", "Silent", });
                    return null;
                };
                // Reading DeviceInfo.Descriptor first runs that class's static constructor, so the
                // dependency is ready before linking.
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// Empty body, so registration does nothing.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }
        #endregion
    }
}
