namespace TelnoVik.Talk.Resources.Events.Internal;

/// <summary>
/// Which users an access change reaches beyond the listed ones, when access is opened by link.
/// </summary>
public enum ResourceUsersFilterRule
{
    DomainUsers,
    AllUsers,
}
