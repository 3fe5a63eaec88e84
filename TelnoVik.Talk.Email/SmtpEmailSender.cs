/*
 * Fills a configured template into an HTML message and sends it over a new SMTP connection per
 * call. An unknown template throws before the resend limit is checked. Last-send times live only
 * in this instance's memory, so a restart clears them and separate processes don't share them.
 */
using System.Collections.Concurrent;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using TelnoVik.Talk.Email.Abstractions;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Email;

public class SmtpEmailSender : IEmailSender
{
    public SmtpEmailSender(EmailSettings settings, TimeProvider timeProvider)
    {
        _settings = settings;
        _timeProvider = timeProvider;
    }

    public async Task SendTemplateMessage(UserDomain domain, string template, string recipientEmail, Dictionary<string, object> templateVariables, UserEmailResendLimitSettings? limitSettings = null)
    {
        if (!_settings.Templates.TryGetValue(template, out var emailTemplate))
            throw new InvalidOperationException($"Не найден шаблон письма '{template}'");

        if (limitSettings != null && !TryTakeSendSlot(limitSettings))
            return;

        var message = new MimeMessage();
        message.From.Add(MailboxAddress.Parse(_settings.From));
        message.To.Add(MailboxAddress.Parse(recipientEmail));
        message.Subject = Fill(emailTemplate.Subject, templateVariables);
        message.Body = new TextPart("html") { Text = Fill(emailTemplate.Body, templateVariables) };

        using var client = new SmtpClient();
        await client.ConnectAsync(_settings.SmtpHost, _settings.SmtpPort, SecureSocketOptions.Auto);
        if (!string.IsNullOrEmpty(_settings.SmtpLogin))
            await client.AuthenticateAsync(_settings.SmtpLogin, _settings.SmtpPassword);
        await client.SendAsync(message);
        await client.DisconnectAsync(true);
    }

    /// <summary>
    /// False when a message with the same keys went out less than Period ago.
    /// </summary>
    private bool TryTakeSendSlot(UserEmailResendLimitSettings limitSettings)
    {
        // The joined keys form one dictionary key, so order matters: ["u1","confirm"] gives
        // "u1\nconfirm", which differs from ["confirm","u1"].
        var key = string.Join('\n', limitSettings.Keys);
        var now = _timeProvider.GetUtcNow();
        var taken = true;
        // A refusal keeps the old time, so retries don't extend the wait: with Period 5 min and a
        // send at 10:00, a call at 10:03 is refused and one at 10:05 passes, since 5 min is not
        // less than Period.
        _lastSent.AddOrUpdate(key, now, (_, last) =>
        {
            if (now - last < limitSettings.Period)
            {
                taken = false;
                return last;
            }
            return now;
        });
        return taken;
    }

    /// <summary>
    /// Each variable replaces every "{{key}}"; a null value removes the placeholder, and
    /// placeholders with no matching variable stay in the text.
    /// </summary>
    private static string Fill(string text, Dictionary<string, object> variables) =>
        variables.Aggregate(text, (current, variable) => current.Replace("{{" + variable.Key + "}}", variable.Value?.ToString()));

    private readonly EmailSettings _settings;
    private readonly TimeProvider _timeProvider;
    private readonly ConcurrentDictionary<string, DateTimeOffset> _lastSent = new();
}
