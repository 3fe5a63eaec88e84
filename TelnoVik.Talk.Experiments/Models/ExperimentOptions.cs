namespace TelnoVik.Talk.Experiments.Models;

public class ExperimentOptions
{
    /// <summary>
    /// What the experiment is checked for, e.g. a domain id.
    /// </summary>
    public string? CustomProperty { get; set; }
}
