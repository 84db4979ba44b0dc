/*
 * Holds fixed names and settings for the sdk-hydra protocol: service, adapter, driver, carrier and
 * auth method names, a staging and a production API address, and one JSON configuration document,
 * plus a small connect-error enum. The JSON holds the literal text $auth_string as the value of
 * its auth_string field.
 */
using System.Security.Cryptography.X509Certificates;

namespace Foundation.Vpn.Sdk
{
    public static class SdkDefs
    {
        public const string ProtocolName = "sdk-hydra";
        public const string ServiceName = "Aura.Vpn.Service";
        public const string AdapterName = "Unified Wintun";
        public const string DriverName  = "aura_netfilter2";
        public const string CarrierName = "aura";
        public const string AuthMethod = "aura";
        /// <summary>
        /// Staging and production base addresses for the API, each with only a root path.
        /// </summary>
        public const string TestEndpoint = "https://api-stage.pango-cloud.com/";
        public const string ProdEndpoint = "https://api.pango-cloud.com/";
        public const string HydraConfig = "{\"melrador\":{\"err_ring_sz\":256},\"modules\":{\"tranceport\":{\"auth_string\":\"$auth_string\",\"backend\":{\"flush\":1,\"flush_type\":1,\"max_queue\":262144,\"pools\":[{\"allocate\":1,\"conn_to\":30,\"frame_size\":5824,\"id\":0,\"impl\":\"remote\",\"ip\":\"0.0.0.0\",\"link\":\"evssl\",\"max_var_frame_size\":600,\"port\":443,\"prealloc\":1,\"preconnect\":1,\"state_ring_sz\":24}]},\"channel\":\"\",\"dequeue\":1,\"dequeue_r\":1,\"enqueue\":3,\"enqueue_r\":3,\"frontend\":{\"flush\":1,\"flush_type\":1,\"max_queue\":65536,\"pools\":[{\"compress\":1,\"id\":3,\"impl\":\"local\",\"ip\":\"127.0.0.1\",\"link\":\"bev_lproxy\",\"ltv_close\":10000,\"ltv_est\":3600000,\"max_cnt\":1024,\"port\":8083,\"prealloc\":512},{\"id\":5,\"impl\":\"local\",\"ip\":\"127.0.0.1\",\"link\":\"bev_gnrprx\",\"ltv_close\":10000,\"ltv_est\":3600000,\"max_cnt\":1024,\"port\":8081,\"prealloc\":512},{\"id\":8,\"impl\":\"local\",\"ip\":\"172.31.0.1\",\"link\":\"packet\",\"ltv_clo\":5000,\"ltv_est\":180000,\"max_cnt\":1024,\"prealloc\":512,\"preconnect\":16}]},\"hash\":\"\",\"max_postponed\":16777216,\"reorder_stats\":100,\"ssl\":{},\"version\":\"1000\"},\"tun\":{\"fd\":-1},\"viper\":{\"dns-proxy\":{\"bypass-ifname\":\"0.0.0.0\",\"disable-nr-ip\":1,\"fqdn-to-ip-table-size\":\"1024\",\"fqdn-to-nr-ip-table-size\":\"1024\",\"proxy-rules\":[{\"default\":1,\"type\":\"proxy_peer\"}],\"session-table-size\":\"1024\"},\"generic-proxy\":{\"bypass-ifname\":\"0.0.0.0\",\"enable-vpr-headers\":1,\"proxy-rules\":[{\"port\":465,\"proto\":\"tcp\",\"type\":\"vpn\"},{\"port\":587,\"proto\":\"tcp\",\"type\":\"vpn\"},{\"port\":25,\"proto\":\"tcp\",\"type\":\"vpn\"},{\"default\":1,\"type\":\"proxy_peer\"}],\"session-table-size\":\"1024\"},\"nat\":{\"conntrack-table-size\":\"1024\",\"ip-to-fqdn-table-size\":\"1024\",\"log-level\":\"ERROR\",\"nr-ip-to-fqdn-table-size\":\"1024\"}}},\"sd\":{\"SNIs\":{},\"file\":{\"server_time_created\":1533180108,\"version\":\"v1\"},\"patterns\":{},\"routes\":{},\"session\":{\"continue\":{\"fuzz\":0,\"min_max_transports\":{\"max\":[8],\"min\":[8]},\"percent_new_transports_per_file\":50},\"start\":{\"min_max_delay_next_section\":[2000,4000],\"min_max_start_ips\":[1,3]}}}}";
    }

    internal enum SdkConnectError
    {
        /// <summary>
        /// Unlike SdkErrorCodes, which starts at 1, this enum uses 0 for None and a negative value
        /// for Unhandled.
        /// </summary>
        Unhandled = -1,
        None = 0,
    }
}
