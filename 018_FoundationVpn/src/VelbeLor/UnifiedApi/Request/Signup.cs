/*
 * Constructs the protobuf file descriptor for the Signup request once, the first time this static
 * class is used, and holds the message descriptor and reflection accessor table for the Signup
 * message and its Builder. The static constructor decodes the embedded descriptor and hands it,
 * with the DeviceInfo file descriptor as its dependency, to the ProtocolBuffers runtime. The
 * runtime then calls the assigner to set the shared static fields.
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
        public static class Signup
        {
            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_request_Signup__Descriptor;
            /// <summary>
            /// Maps DeviceInfo, Email and Password, by position, to the descriptor's fields for
            /// reflective access on Signup and Signup.Builder.
            /// </summary>
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signup, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signup.Builder> internal__static_proto_api_request_Signup__FieldAccessorTable;
            #endregion
            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            static Signup()
            {
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "Ch5wcm90by9hcGkvcmVxdWVzdC9TaWdudXAucHJvdG8SEXByb3RvLmFwaS5y",
                            "ZXF1ZXN0Ghpwcm90by9hcGkvRGV2aWNlSW5mby5wcm90byJUCgZTaWdudXAS",
                            "KQoKRGV2aWNlSW5mbxgBIAIoCzIVLnByb3RvLmFwaS5EZXZpY2VJbmZvEg0K",
                            "BWVtYWlsGAIgAigJEhAKCHBhc3N3b3JkGAMgAigJ"));
                // Called by the runtime with the built file; until then Descriptor and both
                // internal fields are null.
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    descriptor = root;
                    internal__static_proto_api_request_Signup__Descriptor = Descriptor.MessageTypes[0];
                    internal__static_proto_api_request_Signup__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signup, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signup.Builder>(internal__static_proto_api_request_Signup__Descriptor,
                                    new string[] { "DeviceInfo", "Email", "Password", });
                    return null;
                };
                // Reading DeviceInfo.Descriptor runs its static constructor, so the dependency is
                // built before this file.
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// Empty body; nothing is registered.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }
        #endregion

    }
}
