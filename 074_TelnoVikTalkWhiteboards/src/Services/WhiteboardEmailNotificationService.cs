/*
 * Sends templated whiteboard and license e-mails for a user domain. Each public method drops
 * recipients without an e-mail address and returns early when none remain. It then builds any
 * needed link from the domain's public address and turns each recipient into a MessageData with
 * template variables and an optional resend limit. It hands these to SendMessages, which starts
 * every send together, waits for all of them, and logs a failed send rather than rethrowing it.
 * License and upgrade mails are also skipped entirely in staging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Email.Abstractions;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.Whiteboards.Entities;

using TelnoVik.Talk.Common.Configuration;
using Log = TelnoVik.Talk.Common.Log;

namespace TelnoVik.Talk.Whiteboards.Services
{
    public class WhiteboardEmailNotificationService : IWhiteboardEmailNotificationService
    {
        public WhiteboardEmailNotificationService(IUserDomainsService userDomainsService, IEmailSender emailSender, ILogger<WhiteboardEmailNotificationService> logger)
        {
            _userDomainsService = userDomainsService;
            _emailSender = emailSender;
            _logger = logger;
        }

        public async Task NotifyGrantAccess(UserDomain domain, Whiteboard whiteboard, UserInfo issuer, IReadOnlyCollection<User> usersForNotification)
        {
            // Materialized to a list so the Any check and the later Select don't run the e-mail
            // filter twice. When nobody has an address, no URL is resolved and nothing is sent.
            usersForNotification = usersForNotification.OnlyWithEmail().ToList();
            if (!usersForNotification.Any())
                return;

            // The link is resolved once and shared by every recipient, since it depends only on
            // the domain and the whiteboard.
            var whiteboardUrl = await BuildWhiteboardUrl(domain, whiteboard, WhiteboardUrlType.ToWhiteboard);
            var issuerName = issuer.GetSurnameFirstName();
            // Select is lazy, so the MessageData objects are only created when SendMessages
            // enumerates them.
            var messages = usersForNotification.Select(u => new MessageData(
                                                            u.Email,
                                                            new Dictionary<string, object>
                                                            {
                                                                {"WhiteboardTitle", whiteboard.Title},
                                                                {"WhiteboardUrl", whiteboardUrl},
                                                                {"Issuer", issuerName},
                                                            }));

            // Passing the whiteboard key lets a failed send be logged together with it.
            await SendMessages(domain, messages, "talk-whiteboards-grant-access", whiteboard.Key);
        }

        public async Task NotifyLinkAccessChanged(UserDomain domain, Whiteboard whiteboard, UserInfo issuer, IReadOnlyCollection<User> usersForNotification)
        {
            usersForNotification = usersForNotification.OnlyWithEmail().ToList();
            if (!usersForNotification.Any())
                return;

            var whiteboardUrl = await BuildWhiteboardUrl(domain, whiteboard, WhiteboardUrlType.ToWhiteboard);
            var issuerName = issuer.GetSurnameFirstName();
            var messages = usersForNotification.Select(u => new MessageData(
                                                            u.Email,
                                                            new Dictionary<string, object>
                                                            {
                                                                {"WhiteboardTitle", whiteboard.Title},
                                                                {"WhiteboardUrl", whiteboardUrl},
                                                                {"Issuer", issuerName},
                                                            }));

            // Uses the same variables as a grant, only with a different template.
            await SendMessages(domain, messages, "talk-whiteboards-link-access-changed", whiteboard.Key);
        }

        public async Task NotifyAccessRequested(UserDomain domain, Whiteboard whiteboard, UserInfo requester, IReadOnlyCollection<User> usersForNotification)
        {
            usersForNotification = usersForNotification.OnlyWithEmail().ToList();
            if (!usersForNotification.Any())
                return;

            // Points at the access settings view, so the link ends in ?openAccessSettings=true.
            var whiteboardUrl = await BuildWhiteboardUrl(domain, whiteboard, WhiteboardUrlType.ToAccessSettings);
            var requesterName = requester.GetSurnameFirstName();
            // One limit object is shared by all recipients, with a one-minute period. Its key is
            // built from the domain id, whiteboard key, requester id and template name, and
            // contains no recipient id.
            var resendLimitSettings = new UserEmailResendLimitSettings(TimeSpan.FromMinutes(1), new[] {domain.Id, whiteboard.Key, requester.UserId, "talk-whiteboards-access-requested"});
            var messages = usersForNotification.Select(u => new MessageData(
                                                            u.Email,
                                                            new Dictionary<string, object>
                                                            {
                                                                {"WhiteboardTitle", whiteboard.Title},
                                                                {"WhiteboardUrl", whiteboardUrl},
                                                                {"Requester", requesterName},
                                                            },
                                                            resendLimitSettings));

            await SendMessages(domain, messages, "talk-whiteboards-access-requested", whiteboard.Key);
        }

        public async Task NotifyAccessRequestRejected(UserDomain domain, Whiteboard whiteboard, UserInfo issuer, IReadOnlyCollection<User> usersForNotification)
        {
            usersForNotification = usersForNotification.OnlyWithEmail().ToList();
            if (!usersForNotification.Any())
                return;

            // No URL is built for a rejection, so the domain address is not resolved here.
            var issuerName = issuer.GetSurnameFirstName();
            var messages = usersForNotification.Select(u => new MessageData(
                                                            u.Email,
                                                            new Dictionary<string, object>
                                                            {
                                                                {"WhiteboardTitle", whiteboard.Title},
                                                                {"Issuer", issuerName},
                                                            }));

            await SendMessages(domain, messages, "talk-whiteboards-access-request-rejected", whiteboard.Key);
        }

        public async Task NotifyLicensesNotDistributed(UserDomain domain, int undistributedLicenseCount, IReadOnlyCollection<User> usersForNotification)
        {
            // Returns before any recipient filtering when the domain turns this notice off, or
            // when running in staging.
            if (domain.Features.Whiteboard.DisableUndistributedLicensesNotification
                || EnvironmentSettings.IsStaging())
            {
                return;
            }

            usersForNotification = usersForNotification.OnlyWithEmail().ToList();
            if (!usersForNotification.Any())
                return;

            var licensesAdminPanelUrl = await BuildLicensesAdminPanelUrl(domain);
            // 1 day minus 10 minutes, that is 23 h 50 min or 1430 minutes.
            var resendLimitPeriod = TimeSpan.FromDays(1).Subtract(TimeSpan.FromMinutes(10));
            // Unlike access requests, each recipient gets their own limit key containing their
            // user id.
            var messages = usersForNotification.Select(u => new MessageData(
                                                            u.Email,
                                                            new Dictionary<string, object>
                                                            {
                                                                {"LicensesCount", undistributedLicenseCount},
                                                                {"Url", licensesAdminPanelUrl},
                                                            },
                                                            new UserEmailResendLimitSettings(resendLimitPeriod, new[] {domain.Id, u.Id, "talk-whiteboards-licenses-not-distributed"})));

            await SendMessages(domain, messages, "talk-whiteboards-licenses-not-distributed");
        }

        public async Task NotifyLicensesRevoked(UserDomain domain, IEnumerable<User> revokedLicenseUsers, IReadOnlyCollection<User> usersForNotification)
        {
            if (EnvironmentSettings.IsStaging())
            {
                return;
            }

            usersForNotification = usersForNotification.OnlyWithEmail().ToList();
            if (!usersForNotification.Any())
                return;

            var licensesAdminPanelUrl = await BuildLicensesAdminPanelUrl(domain);
            // Names are read once into an array, so revokedLicenseUsers is enumerated only once
            // and the same array goes into every recipient's variables.
            var revokedLicenseUsersNames = revokedLicenseUsers.Select(u => u.GetShortName()).ToArray();
            var messages = usersForNotification.Select(u => new MessageData(
                                                            u.Email,
                                                            new Dictionary<string, object>
                                                            {
                                                                {"RevokedLicenseUsers", revokedLicenseUsersNames},
                                                                {"Url", licensesAdminPanelUrl},
                                                            }));

            await SendMessages(domain, messages, "talk-whiteboards-licenses-revoked");
        }

        /// <summary>
        /// Отправка оффера на апгрейд тарифа.
        /// </summary>
        public async Task SendUpgradeOffer(UserDomain domain, IReadOnlyCollection<User> usersForNotification)
        {
            if (EnvironmentSettings.IsStaging())
                return;

            usersForNotification = usersForNotification.OnlyWithEmail().ToList();
            if (!usersForNotification.Any())
                return;

            // The template gets no variables. The resend limit is per recipient, over 7 days.
            var messages = usersForNotification.Select(u => new MessageData(
                                                            u.Email,
                                                            new Dictionary<string, object>(),
                                                            new UserEmailResendLimitSettings(TimeSpan.FromDays(7), new[] {domain.Id, u.Id, "talk-whiteboards-upgrade-offer "})));

            await SendMessages(domain, messages, "talk-whiteboards-upgrade-offer ");
        }

        private async Task<string> BuildWhiteboardUrl(UserDomain domain, Whiteboard whiteboard, WhiteboardUrlType urlType)
        {
            var domainAddress = await _userDomainsService.EnsurePublicDomainAddress(domain).ConfigureAwait(false);
            var settingsHash = urlType switch
                {
                    WhiteboardUrlType.ToWhiteboard => string.Empty,
                    WhiteboardUrlType.ToAccessSettings => "?openAccessSettings=true",
                    _ => string.Empty,
                };
            return string.Format(WhiteboardUrlTemplate, domainAddress.Url, whiteboard.Key, settingsHash);
        }

        /// <summary>
        /// Uses the same address lookup as BuildWhiteboardUrl, inserted into the fixed license
        /// admin panel link.
        /// </summary>
        private async Task<string> BuildLicensesAdminPanelUrl(UserDomain domain)
        {
            var domainAddress = await _userDomainsService.EnsurePublicDomainAddress(domain).ConfigureAwait(false);
            return string.Format(LicensesAdminPanelUrlTemplate, domainAddress.Url);
        }

        /// <summary>
        /// whiteboardKey is optional; the license and upgrade mails leave it null.
        /// </summary>
        private async Task SendMessages(UserDomain domain, IEnumerable<MessageData> messages, string template, string whiteboardKey = null)
        {
            // ToList starts every send before anything is awaited, so messages go out concurrently
            // rather than one after another.
            var sendTasks = messages
                            .Select(message => _emailSender.SendTemplateMessage(domain, template, message.RecipientEmail, message.TemplateVariables, limitSettings: message.LimitSettings))
                            .ToList();

            try
            {
                // WhenAll waits for all sends. If any fail, the first exception surfaces here, and
                // the remaining sends still run to completion.
                await Task.WhenAll(sendTasks).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // The whiteboard key is added to the log scope only when one was given.
                var logContext = whiteboardKey == null
                                     ? Array.Empty<(string, object)>()
                                     : new (string, object)[] {("whiteboardKey", whiteboardKey)};
                // The error is logged and not rethrown, so a failed recipient doesn't fail the
                // calling operation.
                using (Log.LogContextScope.Create(logContext))
                    _logger.LogError(e, "Ошибка отправки почтового уведомления с шаблоном {template} для пространства {domainId}", template, domain.Id);
            }
        }

        /// <summary>
        /// LimitSettings defaults to null, which is passed to the sender unchanged for mails
        /// without a resend limit.
        /// </summary>
        private record MessageData(string RecipientEmail, Dictionary<string, object> TemplateVariables, UserEmailResendLimitSettings? LimitSettings = null);

        private enum WhiteboardUrlType
        {
            ToWhiteboard,
            ToAccessSettings,
        }

        private readonly IUserDomainsService _userDomainsService;
        private readonly IEmailSender _emailSender;
        private readonly ILogger<WhiteboardEmailNotificationService> _logger;

        /// <summary>
        /// {0} is the domain address, {1} the whiteboard key and {2} an optional query string.
        /// </summary>
        private const string WhiteboardUrlTemplate = "https://{0}/whiteboards/{1}{2}";
        private const string LicensesAdminPanelUrlTemplate = "https://{0}/dashboard?section=statistics@whiteboardsLicenses&fromUrl=true";
    }
}
