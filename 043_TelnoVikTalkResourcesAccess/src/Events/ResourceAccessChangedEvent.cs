/*
 * Event raised when access to a resource changes. It carries whether access was granted or
 * revoked, the affected user ids and an optional user filter rule.
 */
using System.Collections.Generic;
using TelnoVik.Talk.Resources.Access.Events.Internal;
using TelnoVik.Talk.Resources.Events;
using TelnoVik.Talk.Resources.Events.Internal;

namespace TelnoVik.Talk.Resources.Access.Events;

/// <summary>
/// Событие об изменении доступов на ресурс.
/// </summary>
public class ResourceAccessChangedEvent : ResourceEvent
{
    public ResourceAccessType AccessType { get; init; }
    public IReadOnlyCollection<string> UserIds { get; init; }
    public ResourceUsersFilterRule? UsersFilterRule { get; init; }
}
