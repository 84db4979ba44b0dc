/*
 * Builds, once per application domain, the protobuf file descriptor for the Purchase request and
 * keeps the message descriptor and field accessor table that the Purchase message and its Builder
 * read through this class. The static constructor decodes embedded descriptor bytes, and the
 * ProtocolBuffers runtime links them against the DeviceInfo file descriptor. The assigner callback
 * then writes the shared static fields.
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
        public static class Purchase
        {

            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_request_Purchase__Descriptor;
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Purchase, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Purchase.Builder> internal__static_proto_api_request_Purchase__FieldAccessorTable;
            #endregion
            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            static Purchase()
            {
                // A malformed literal makes Convert.FromBase64String throw a FormatException, and
                // this class's type initialization fails with it.
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "CiBwcm90by9hcGkvcmVxdWVzdC9QdXJjaGFzZS5wcm90bxIRcHJvdG8uYXBp",
                            "LnJlcXVlc3QaGnByb3RvL2FwaS9EZXZpY2VJbmZvLnByb3RvIkYKCFB1cmNo",
                            "YXNlEikKCkRldmljZUluZm8YASACKAsyFS5wcm90by5hcGkuRGV2aWNlSW5m",
                            "bxIPCgdwYXlsb2FkGAIgAigJ"));
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    // Stored first because the next line reads it back through the Descriptor
                    // property.
                    descriptor = root;
                    internal__static_proto_api_request_Purchase__Descriptor = Descriptor.MessageTypes[0];
                    // Two names, DeviceInfo and Payload, are matched by position to the message's
                    // fields.
                    internal__static_proto_api_request_Purchase__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Purchase, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Purchase.Builder>(internal__static_proto_api_request_Purchase__Descriptor,
                                    new string[] { "DeviceInfo", "Payload", });
                    // Null means no extension registry, so there is no second parse of the bytes.
                    return null;
                };
                // Reading DeviceInfo.Descriptor triggers that class's static constructor before
                // the build.
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// Empty, so calling it adds nothing to the registry.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }

        #endregion
    }
}
