using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Email.Abstractions;

public interface IEmailSender
{
    /// <summary>
    /// Sends the named template to one recipient; with limitSettings, a repeat within the period for
    /// the same keys is skipped.
    /// </summary>
    Task SendTemplateMessage(UserDomain domain, string template, string recipientEmail, Dictionary<string, object> templateVariables, UserEmailResendLimitSettings? limitSettings = null);
}
