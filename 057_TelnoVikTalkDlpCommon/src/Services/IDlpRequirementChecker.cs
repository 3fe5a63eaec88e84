/*
 * Asynchronously looks up, for one domain id, the send requirement of a conference or chat DLP
 * event kind; the overload is chosen by the enum type passed.
 */
using TelnoVik.Talk.Dlp.Common.Models;
using TelnoVik.Talk.Dlp.Common.Models.Vcs;

namespace TelnoVik.Talk.Dlp.Common.Services;

public interface IDlpRequirementChecker
{
    Task<DlpSendRequirement> Check(string domainId, DlpEventType dlpEventType);
    Task<DlpSendRequirement> Check(string domainId, ChatDlpEventType dlpEventType);
}
