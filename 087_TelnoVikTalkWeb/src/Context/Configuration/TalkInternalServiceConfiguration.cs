/*
 * Holds one optional, settable API key string per internal service. The ten keys are named after
 * the InternalClientType members other than None and Root, but nothing in this class links a key
 * to a member.
 */
using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;

namespace TelnoVik.Talk.Web.Context.Configuration;

[AllowMutable]
public class TalkInternalServiceConfiguration
{
    public string? TalkApiKey { get; set; }
    public string? SipMediaServerApiKey { get; set; }
    public string? BroadcastingApiKey { get; set; }
    public string? StreamApiKey { get; set; }
    public string? MessengerApiKey { get; set; }
    public string? DeepFakeDetectorApiKey { get; set; }
    public string? ArbiterApiKey { get; set; }
    public string? MediaRecorderApiKey { get; set; }
    public string? KonturSaraApiKey { get; set; }
    public string? InternationalBackApiKey { get; set; }
}
