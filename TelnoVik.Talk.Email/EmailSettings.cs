namespace TelnoVik.Talk.Email;

public class EmailSettings
{
    public const string SectionName = "Email";

    public string SmtpHost { get; init; }
    public int SmtpPort { get; init; } = 25;
    public string? SmtpLogin { get; init; }
    public string? SmtpPassword { get; init; }
    public string From { get; init; }

    /// <summary>
    /// Template name to subject and body; "{{name}}" in either is replaced by the template variable.
    /// </summary>
    public Dictionary<string, EmailTemplate> Templates { get; init; } = new();
}

public class EmailTemplate
{
    public string Subject { get; init; } = string.Empty;
    public string Body { get; init; } = string.Empty;
}
