/*
 * Builder mutators for the products list and the server string of a Config protocol-buffer
 * message: each write first calls PrepareBuilder, then changes the message held in
 * CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD, and returns the builder so calls can be chained.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;

namespace Foundation.UnifiedApi.Response {
  public sealed partial class Config : pb::GeneratedMessage<Config, Config.Builder> {
    public sealed partial class Builder : pb::GeneratedBuilder<Config, Builder> {
      public Builder ClearProducts() {
        PrepareBuilder();
        CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.products_.Clear();
        return this;
      }
      public bool HasServer {
        // This reports the separate presence flag rather than the string's content, so
        // SetServer("") still makes it true.
        get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasServer; }
      }
      public string Server {
        get { return CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.Server; }
        set { SetServer(value); }
      }
      public Builder SetServer(string value) {
        // A null value throws before PrepareBuilder or any field write runs, leaving the builder
        // unchanged.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasServer = true;
        CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.server_ = value;
        return this;
      }
      public Builder ClearServer() {
        PrepareBuilder();
        // Both the flag and the stored value are reset, so HasServer is false afterwards.
        CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.hasServer = false;
        CFPALHBOJLPNFLCJBNILFMHPCOGPNNHDFNCD.server_ = "";
        return this;
      }
    }
  }
}
