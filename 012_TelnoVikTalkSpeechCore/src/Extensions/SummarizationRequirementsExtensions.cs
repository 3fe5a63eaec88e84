/*
 * Reads a user domain's transcribing feature settings to decide whether summaries or protocols are
 * needed. Missing settings count as inactive, and protocols are never required for streams.
 */
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.SpeechCore.Extensions;

public static class SummarizationRequirementsExtensions
{
    public static bool IsSummarizationRequired(this UserDomain domain)
    {
        return domain.Features.Transcribing.Summarization?.IsActive == true;
    }

    public static bool IsProtocolRequired(this UserDomain domain, bool isStream)
    {
        return !isStream && domain.Features.Transcribing.Protocol?.IsActive == true;
    }
}
