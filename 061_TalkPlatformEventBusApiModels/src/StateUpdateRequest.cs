using System.Text.Json;

namespace Talk.Platform.EventBus.Api.Models;

/// <summary>
/// 状态更新请求(强类型)
/// </summary>
public class StateUpdateRequest<TPayload>
{
    /// <summary>
    /// Typed counterpart of StateUpdateRequest; both carry the same fields apart from Payload.
    /// </summary>
    public EventType EventType { get; init; }
    /// <summary>
    /// 业务域唯一key
    /// </summary>
    public string DomainId { get; init; }
    /// <summary>
    /// 用户Id
    /// </summary>
    public string UserId { get; init; }
    /// <summary>
    /// 业务域事件载体 <br />
    /// 全量携带
    /// </summary>
    public TPayload Payload { get; init; }
}

/// <summary>
/// 状态更新请求 
/// </summary>
public class StateUpdateRequest
{
    public EventType EventType { get; init; }
    /// <summary>
    /// 业务域唯一key
    /// </summary>
    public string DomainId { get; init; }
    /// <summary>
    /// 用户Id
    /// </summary>
    public string UserId { get; init; }
    /// <summary>
    /// 业务域事件载体 <br />
    /// 全量携带
    /// </summary>
    public JsonElement? Payload { get; init; }
}
