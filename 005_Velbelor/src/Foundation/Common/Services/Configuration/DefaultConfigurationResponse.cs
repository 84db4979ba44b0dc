/*
 * Holds a configuration response as Json.NET deserializes it, each property filled from the JSON
 * key of the same name; LogEvents is nullable so an absent key stays null rather than false.
 */
namespace Foundation.Common.Services.Configuration {
  using Newtonsoft.Json;

  internal class DefaultConfigurationResponse {
    [JsonProperty("MainConfigurationEndpoint")]
    public string MainConfigurationEndpoint { get; set; }

    [JsonProperty("ServerConfigurationEndpoint")]
    public string ServerConfigurationEndpoint { get; set; }

    [JsonProperty("BackendEndpoint")]
    public string BackendEndpoint { get; set; }

    [JsonProperty("EliteEndpoint")]
    public string EliteEndpoint { get; set; }

    [JsonProperty("LogEvents")]
    public bool? LogEvents { get; set; }
  }
}
