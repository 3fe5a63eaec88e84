using TelnoVik.Talk.Resources.Events;

namespace TelnoVik.Talk.Resources.Access.Events;

/// <summary>
/// Событие об изменении заявок на доступы к ресурсу.
/// </summary>
public class ResourceAccessRequestsChangedEvent : ResourceEvent
{
}
