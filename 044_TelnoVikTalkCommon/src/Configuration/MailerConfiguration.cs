namespace TelnoVik.Talk.Common.Configuration;

/// <summary>
/// Bound from the "Mailer" section; no caller reads a setting of it yet.
/// </summary>
public class MailerConfiguration
{
}
