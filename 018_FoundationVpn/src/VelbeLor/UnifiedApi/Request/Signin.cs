/*
 * Prepares the protobuf file descriptor for the Signin request once, when this static class is
 * first used, and keeps the message descriptor and field accessor table that the Signin message
 * and its Builder work through. In the static constructor the embedded descriptor is decoded and
 * passed, with the DeviceInfo file descriptor as its dependency, to the ProtocolBuffers runtime.
 * The runtime's callback to the assigner sets the shared static fields.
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
        public static class Signin
        {
            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_request_Signin__Descriptor;
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signin, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signin.Builder> internal__static_proto_api_request_Signin__FieldAccessorTable;
            #endregion
            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            /// <summary>
            /// Set only by the assigner; null until the build completes.
            /// </summary>
            private static pbd::FileDescriptor descriptor;

            static Signin()
            {
                // Malformed text would make Convert.FromBase64String throw, failing type
                // initialization for Signin.
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "Ch5wcm90by9hcGkvcmVxdWVzdC9TaWduaW4ucHJvdG8SEXByb3RvLmFwaS5y",
                            "ZXF1ZXN0Ghpwcm90by9hcGkvRGV2aWNlSW5mby5wcm90byJUCgZTaWduaW4S",
                            "KQoKRGV2aWNlSW5mbxgBIAIoCzIVLnByb3RvLmFwaS5EZXZpY2VJbmZvEg0K",
                            "BWxvZ2luGAIgAigJEhAKCHBhc3N3b3JkGAMgAigJ"));
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    descriptor = root;
                    // The first message type in the built file is used.
                    internal__static_proto_api_request_Signin__Descriptor = Descriptor.MessageTypes[0];
                    // DeviceInfo, Login and Password line up by position with the descriptor's
                    // fields.
                    internal__static_proto_api_request_Signin__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signin, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Signin.Builder>(internal__static_proto_api_request_Signin__Descriptor,
                                    new string[] { "DeviceInfo", "Login", "Password", });
                    // No extension registry is returned, so the runtime does not parse the bytes
                    // again.
                    return null;
                };
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// Does nothing; the registry is left as it was.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }

        #endregion
    }

}
