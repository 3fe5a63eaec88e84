namespace TelnoVik.Talk.Resources;

/// <summary>
/// Which of a resource's user references is meant.
/// </summary>
public enum ResourceUserType
{
    Creator,
    Modificator,
    RemovedBy,
}
