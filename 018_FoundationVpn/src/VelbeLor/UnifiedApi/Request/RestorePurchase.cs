/*
 * Builds the protobuf file descriptor for the RestorePurchase request one time, when this static
 * class is first touched, and holds the message descriptor and field accessor table used by the
 * RestorePurchase message and its Builder. The static constructor turns the embedded text into
 * descriptor bytes, and the ProtocolBuffers runtime links them against the DeviceInfo file
 * descriptor. The runtime's callback to the assigner then stores the results.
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
        public static class RestorePurchase
        {
            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_request_RestorePurchase__Descriptor;
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.RestorePurchase, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.RestorePurchase.Builder> internal__static_proto_api_request_RestorePurchase__FieldAccessorTable;
            #endregion

            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            /// <summary>
            /// Runs exactly once, before any static member is read, under the CLR's
            /// type-initialization lock, so concurrent first callers all see a single built
            /// descriptor.
            /// </summary>
            static RestorePurchase()
            {
                // Concat only joins the pieces; the line split does not affect the decoded bytes.
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "Cidwcm90by9hcGkvcmVxdWVzdC9SZXN0b3JlUHVyY2hhc2UucHJvdG8SEXBy",
                            "b3RvLmFwaS5yZXF1ZXN0Ghpwcm90by9hcGkvRGV2aWNlSW5mby5wcm90byJN",
                            "Cg9SZXN0b3JlUHVyY2hhc2USKQoKRGV2aWNlSW5mbxgBIAIoCzIVLnByb3Rv",
                            "LmFwaS5EZXZpY2VJbmZvEg8KB3BheWxvYWQYAiACKAk="));
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    descriptor = root;
                    // The built file's first message type becomes the RestorePurchase descriptor.
                    internal__static_proto_api_request_RestorePurchase__Descriptor = Descriptor.MessageTypes[0];
                    // DeviceInfo then Payload, matched by position to the descriptor's fields.
                    internal__static_proto_api_request_RestorePurchase__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.RestorePurchase, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.RestorePurchase.Builder>(internal__static_proto_api_request_RestorePurchase__Descriptor,
                                    new string[] { "DeviceInfo", "Payload", });
                    // Returning null tells the runtime there are no extensions to reparse with.
                    return null;
                };
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// Body is empty; nothing is registered.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }
        #endregion
    }
}
