/*
 * Builds the protobuf file descriptor for DeviceInfo once, on first use of this static class, and
 * stores the message descriptor and reflection accessor table for the DeviceInfo message and its
 * Builder. Unlike the request descriptors that list it as a dependency, this one is built with an
 * empty dependency array. The static constructor decodes the embedded descriptor, the runtime
 * builds it, and the assigner stores the results in the shared static fields.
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
        public static class DeviceInfo
        {
            #region Static variables
            internal static pbd::MessageDescriptor internal__static_proto_api_DeviceInfo__Descriptor;
            internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.DeviceInfo, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.DeviceInfo.Builder> internal__static_proto_api_DeviceInfo__FieldAccessorTable;
            #endregion
            #region Descriptor
            public static pbd::FileDescriptor Descriptor
            {
                get { return descriptor; }
            }
            private static pbd::FileDescriptor descriptor;

            static DeviceInfo()
            {
                // string.Concat only joins the literal pieces; splitting them across lines does
                // not change the decoded bytes.
                byte[] descriptorData = global::System.Convert.FromBase64String(
                        string.Concat(
                            "Chpwcm90by9hcGkvRGV2aWNlSW5mby5wcm90bxIJcHJvdG8uYXBpIrUCCgpE",
                            "ZXZpY2VJbmZvEjAKCHBsYXRmb3JtGAEgAigOMh4ucHJvdG8uYXBpLkRldmlj",
                            "ZUluZm8uUGxhdGZvcm0SDAoEaGFzaBgCIAIoCRIUCgxwYWNrYWdlX25hbWUY",
                            "AyACKAkSEwoLYXBwX3ZlcnNpb24YBCACKAUSDQoFbW9kZWwYBSACKAkSDAoE",
                            "bWFrZRgGIAIoCRIPCgdvc19uYW1lGAcgAigJEhAKCGxhbmd1YWdlGAggAigJ",
                            "EhEKCXNpZ25hdHVyZRgJIAEoCRINCgV0b2tlbhgKIAEoCSJaCghQbGF0Zm9y",
                            "bRIHCgNJT1MQARILCgdBTkRST0lEEAISCwoHV0lORE9XUxADEgcKA01BQxAE",
                            "EhQKEEVYVEVOU0lPTl9DSFJPTUUQBRIMCghPUEVOX1dSVBAG"));
                pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root)
                {
                    descriptor = root;
                    internal__static_proto_api_DeviceInfo__Descriptor = Descriptor.MessageTypes[0];
                    // Ten property names, from Platform through Token, are paired by position with
                    // the descriptor's fields; reordering them would match accessors to the wrong
                    // fields.
                    internal__static_proto_api_DeviceInfo__FieldAccessorTable =
                            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.DeviceInfo, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.DeviceInfo.Builder>(internal__static_proto_api_DeviceInfo__Descriptor,
                                    new string[] { "Platform", "Hash", "PackageName", "AppVersion", "Model", "Make", "OsName", "Language", "Signature", "Token", });
                    return null;
                };
                // The empty array means nothing has to be built before this file; the request
                // descriptors, in turn, read this class's Descriptor as their dependency.
                pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
                    new pbd::FileDescriptor[] {
                    }, assigner);
            }
            #endregion

            /// <summary>
            /// Leaves the registry untouched, since the body is empty.
            /// </summary>
            public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
            {
            }
        }
        #endregion
    }
}
