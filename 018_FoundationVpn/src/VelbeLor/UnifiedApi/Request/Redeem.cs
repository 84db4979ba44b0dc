/*
 * Produces the protobuf file descriptor for the Redeem request on first use of this static class
 * and retains the message descriptor and accessor table used by the Redeem message and its
 * Builder. The static constructor decodes the embedded bytes and asks the ProtocolBuffers runtime
 * to build them with the DeviceInfo file descriptor as a dependency. The runtime then calls the
 * assigner, which sets the three static fields.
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
        public static class Redeem
        {
            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_request_Redeem__Descriptor;
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Redeem, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Redeem.Builder> internal__static_proto_api_request_Redeem__FieldAccessorTable;
            #endregion
            #region Descriptor
            /// <summary>
            /// Backed by a field that only the assigner sets.
            /// </summary>
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            /// <summary>
            /// The CLR guarantees a single run before the first static access; any exception here
            /// leaves Redeem unusable for the rest of the application domain.
            /// </summary>
            static Redeem()
            {
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "Ch5wcm90by9hcGkvcmVxdWVzdC9SZWRlZW0ucHJvdG8SEXByb3RvLmFwaS5y",
                            "ZXF1ZXN0Ghpwcm90by9hcGkvRGV2aWNlSW5mby5wcm90byJBCgZSZWRlZW0S",
                            "KQoKRGV2aWNlSW5mbxgBIAIoCzIVLnByb3RvLmFwaS5EZXZpY2VJbmZvEgwK",
                            "BGNvZGUYAiACKAk="));
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    descriptor = root;
                    internal__static_proto_api_request_Redeem__Descriptor = Descriptor.MessageTypes[0];
                    // DeviceInfo and Code are matched by position to the descriptor's fields.
                    internal__static_proto_api_request_Redeem__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Redeem, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Redeem.Builder>(internal__static_proto_api_request_Redeem__Descriptor,
                                    new string[] { "DeviceInfo", "Code", });
                    // Null signals that no extension registry is needed, so the bytes are not
                    // reparsed.
                    return null;
                };
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// Empty body; the registry is not changed.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }
        #endregion
    }
}
