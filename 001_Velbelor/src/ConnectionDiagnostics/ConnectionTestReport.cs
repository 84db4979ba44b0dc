/*
 * Describes the result of a connection test against one server endpoint as a data contract whose
 * members are written under snake_case names. The constructor fills every field from the endpoint
 * and a measured duration, and sets the error fields to success. Callers then overwrite any field
 * through its setter before serializing.
 */
using Foundation.Common;
using System.Runtime.Serialization;

namespace ConnectionDiagnostics
{
  [DataContract]
  internal sealed class ConnectionTestReport
  {
    private string serverIp;
    private int serverPort;
    private int errorCode;
    private long duration;
    private string error;
    private string routeId;
    private string sni;
    private string serverDomain;

    /// <summary>
    /// Throws when TVPN is null before any field is set. The error fields, port and route id start
    /// from fixed values rather than from the endpoint.
    /// </summary>
    public ConnectionTestReport(ServerEndpoint TVPN, long epd)
    {
      Guard.ThrowIfNullArgument<ServerEndpoint>(TVPN, "tvpn");
      this.Error = string.Empty;
      this.ErrorCode = 0;
      this.ServerIp = TVPN.Ip;
      // The SNI is the same for every endpoint, while the endpoint's own domain goes into
      // ServerDomain.
      this.Sni = "i18n.icanhazip.com";
      this.ServerPort = 443;
      this.ServerDomain = TVPN.Domain;
      this.Duration = epd;
      this.RouteId = "-";
    }

    [DataMember(Name = "server_ip")]
    public string ServerIp
    {
      get
      {
        return this.serverIp;
      }
      set
      {
        this.serverIp = value;
      }
    }

    [DataMember(Name = "server_port")]
    public int ServerPort
    {
      get
      {
        return this.serverPort;
      }
      set
      {
        this.serverPort = value;
      }
    }

    [DataMember(Name = "error_code")]
    public int ErrorCode
    {
      get
      {
        return this.errorCode;
      }
      set
      {
        this.errorCode = value;
      }
    }

    /// <summary>
    /// A duration of 0 is left out of the serialized output, so a report built with epd 0 has no
    /// "duration" key.
    /// </summary>
    [DataMember(Name = "duration", EmitDefaultValue = false)]
    public long Duration
    {
      get
      {
        return this.duration;
      }
      set
      {
        this.duration = value;
      }
    }

    [DataMember(Name = "error")]
    public string Error
    {
      get
      {
        return this.error;
      }
      set
      {
        this.error = value;
      }
    }

    /// <summary>
    /// Omitted only when null, and the constructor sets "-", so the key appears unless a caller
    /// clears it.
    /// </summary>
    [DataMember(Name = "route_id", EmitDefaultValue = false)]
    public string RouteId
    {
      get
      {
        return this.routeId;
      }
      set
      {
        this.routeId = value;
      }
    }

    [DataMember(Name = "sni")]
    public string Sni
    {
      get
      {
        return this.sni;
      }
      set
      {
        this.sni = value;
      }
    }

    [DataMember(Name = "server_domain")]
    public string ServerDomain
    {
      get
      {
        return this.serverDomain;
      }
      set
      {
        this.serverDomain = value;
      }
    }
  }
}
