/*
 * Lists the kinds of internal client a request can be identified as; None is first, so it is the
 * enum's default value.
 */
namespace TelnoVik.Talk.Web.Authorization;

public enum InternalClientType
{
    None,
    Root,
    TalkInternal,
    BroadcastingExecutor,
    SipMediaServer,
    Stream,
    Messenger,
    DeepFakeDetector,
    ArbiterApiKey,
    MediaRecorder,
    KonturSara,
    InternationalBack
}
