/*
 * Decides whether a domain allows an event to be sent. Each check loads the domain from the
 * domains cache and maps the Vcs or chat event type to the domain's own enum. It then asks the
 * domain's DLP feature settings and wraps the boolean answer in a DlpSendRequirement.
 */
using TelnoVik.Talk.Dlp.Common.Extensions;
using TelnoVik.Talk.Dlp.Common.Models;
using TelnoVik.Talk.Dlp.Common.Models.Vcs;
using TelnoVik.Talk.Platform.UserDomains.Services;

namespace TelnoVik.Talk.Dlp.Common.Services;

public sealed class DlpRequirementChecker(
    IDomainsCache domainsCache
) : IDlpRequirementChecker
{
    public async Task<DlpSendRequirement> Check(string domainId, DlpEventType dlpEventType)
    {
        // The domain is fetched on every call, so a change to the cached domain applies to the
        // next check.
        var domain = await domainsCache.Get(domainId);
        var satisfied = domain.Features.Dlp.AllowsSending(dlpEventType.ToDomainDlpEventType());

        return new DlpSendRequirement(satisfied);
    }

    public async Task<DlpSendRequirement> Check(string domainId, ChatDlpEventType dlpEventType)
    {
        var domain = await domainsCache.Get(domainId);
        var satisfied = domain.Features.Dlp.AllowsSending(dlpEventType.ToDomainChatDlpEventType());

        return new DlpSendRequirement(satisfied);
    }
}
