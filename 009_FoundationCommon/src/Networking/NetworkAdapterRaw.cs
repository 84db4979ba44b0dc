using System.Runtime.Serialization;

namespace Foundation.Common.Networking;

/// <summary>
/// 网络适配器信息快照.
/// </summary>
[DataContract]
public sealed record NetworkAdapterRaw
{
    /// <summary>
    /// 返回 <see cref="NetworkAdapterRaw" /> 类的空实例.
    /// </summary>
    public static readonly NetworkAdapterRaw Empty = new();

    /// <summary>
    /// 获取或初始化适配器名称.
    /// </summary>
    [DataMember]
    public string? Name { get; internal init; }

    /// <summary>
    /// 获取或初始化驱动服务名称.
    /// </summary>
    [DataMember]
    public string? ServiceName { get; internal init; }

    /// <summary>
    /// 获取或初始化设备驱动器可用性.
    /// </summary>
    [DataMember]
    public int? Availability { get; internal init; }

    /// <summary>
    /// 获取或初始化适配器设备 ID.
    /// </summary>
    [DataMember]
    public string? DeviceID { get; internal init; }

    /// <summary>
    /// 获取或初始化适配器全局唯一标识符.
    /// </summary>
    [DataMember]
    public Guid? GUID { get; internal init; }

    /// <summary>
    /// 获取或初始化适配器索引编号.
    /// </summary>
    [DataMember]
    public long? Index { get; internal init; }

    /// <summary>
    /// 获取或初始化适配器驱动程序是否已安装.
    /// </summary>
    [DataMember]
    public bool? Installed { get; internal init; }

    /// <summary>
    /// 获取或初始化系统为当前网络连接分配的编号.
    /// </summary>
    [DataMember]
    public long? InterfaceIndex { get; internal init; }

    /// <summary>
    /// 获取或初始化网络连接名称.
    /// </summary>
    [DataMember]
    public string? NetConnectionID { get; internal init; }

    /// <summary>
    /// 获取或初始化网络连接是否已启用.
    /// </summary>
    [DataMember]
    public bool? NetEnabled { get; internal init; }

    /// <summary>
    /// 获取或初始化物理适配器当前连接状态.
    /// </summary>
    [DataMember]
    public NetConnectionStatus? NetConnectionStatus { get; internal init; }

    /// <summary>
    /// 获取或初始化设备管理器代码.
    /// </summary>
    [DataMember]
    public ConfigManagerErrorCode? ConfigManagerErrorCode { get; internal init; }
}
