namespace TelnoVik.Talk.Experiments.Models;

/// <summary>
/// One experiment of the "Experiments" section, e.g.
/// "EnableSendingPresenceEvents": { "Enabled": false, "CustomProperties": [ "domain-1" ] }.
/// </summary>
public class ExperimentSettings
{
    public bool Enabled { get; set; }

    public string[] CustomProperties { get; set; } = [];
}

public class ExperimentsSettings : Dictionary<string, ExperimentSettings>
{
    public const string SectionName = "Experiments";

    public ExperimentsSettings()
        : base(StringComparer.OrdinalIgnoreCase)
    {
    }
}
