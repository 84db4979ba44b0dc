/*
 * Holds the protobuf file descriptor for the Config request, built a single time when this static
 * class is first touched, along with the message descriptor and the field accessor table used by
 * the Config message and its Builder. Setup runs from the static constructor into the
 * ProtocolBuffers runtime. The runtime parses the embedded descriptor bytes against the DeviceInfo
 * file descriptor and then calls back into the assigner to store the results.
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
        public static class Config
        {
            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_request_Config__Descriptor;
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Config, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Config.Builder> internal__static_proto_api_request_Config__FieldAccessorTable;
            #endregion
            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            /// <summary>
            /// The CLR runs this once, before the first static member access; if decoding or
            /// building throws, the type fails to initialize and later accesses throw too.
            /// </summary>
            static Config()
            {
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "Ch5wcm90by9hcGkvcmVxdWVzdC9Db25maWcucHJvdG8SEXByb3RvLmFwaS5y",
                            "ZXF1ZXN0Ghpwcm90by9hcGkvRGV2aWNlSW5mby5wcm90byIzCgZDb25maWcS",
                            "KQoKRGV2aWNlSW5mbxgBIAIoCzIVLnByb3RvLmFwaS5EZXZpY2VJbmZv"));
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    descriptor = root;
                    // Takes the first message type in the built file as Config.
                    internal__static_proto_api_request_Config__Descriptor = Descriptor.MessageTypes[0];
                    internal__static_proto_api_request_Config__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Config, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Config.Builder>(internal__static_proto_api_request_Config__Descriptor,
                                    new string[] { "DeviceInfo", });
                    return null;
                };
                // Reading DeviceInfo.Descriptor runs that class's static constructor first, so the
                // dependency is complete when this file is linked.
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                        global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor,
                    }, assigner);
            }
            #endregion

            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }

        #endregion
    }
}
