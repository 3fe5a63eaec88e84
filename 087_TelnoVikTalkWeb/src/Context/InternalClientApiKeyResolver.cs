/*
 * Maps configured internal-service API keys to the kind of internal client each one identifies.
 * The constructor builds the dictionary once from two configuration objects, and TryResolve
 * afterwards is a plain dictionary read.
 */
using TelnoVik.Talk.Web.Authorization;
using TelnoVik.Talk.Web.Context.Configuration;
using System.Collections.Generic;

namespace TelnoVik.Talk.Web.Context;

internal class InternalClientApiKeyResolver : IInternalClientApiKeyResolver
{
    private readonly Dictionary<string, InternalClientType> _apiKeys = new();

    public InternalClientApiKeyResolver(RootApiKeyConfiguration rootApiKeyConfiguration, TalkInternalServiceConfiguration talkInternalServiceConfiguration)
    {
        // Array order matters: when two settings hold the same key, the earlier entry keeps it and
        // the later one is dropped, so equal Root and Stream keys resolve to Root.
        var clientApiKeys = new[]
        {
            new InternalClientApiKey(rootApiKeyConfiguration.RootApiKey, InternalClientType.Root),
            new InternalClientApiKey(talkInternalServiceConfiguration.TalkApiKey, InternalClientType.TalkInternal),
            new InternalClientApiKey(talkInternalServiceConfiguration.BroadcastingApiKey, InternalClientType.BroadcastingExecutor),
            new InternalClientApiKey(talkInternalServiceConfiguration.SipMediaServerApiKey, InternalClientType.SipMediaServer),
            new InternalClientApiKey(talkInternalServiceConfiguration.StreamApiKey, InternalClientType.Stream),
            new InternalClientApiKey(talkInternalServiceConfiguration.MessengerApiKey, InternalClientType.Messenger),
            new InternalClientApiKey(talkInternalServiceConfiguration.DeepFakeDetectorApiKey, InternalClientType.DeepFakeDetector),
            new InternalClientApiKey(talkInternalServiceConfiguration.ArbiterApiKey, InternalClientType.ArbiterApiKey),
            new InternalClientApiKey(talkInternalServiceConfiguration.MediaRecorderApiKey, InternalClientType.MediaRecorder),
            new InternalClientApiKey(talkInternalServiceConfiguration.KonturSaraApiKey, InternalClientType.KonturSara),
            new InternalClientApiKey(talkInternalServiceConfiguration.InternationalBackApiKey, InternalClientType.InternationalBack),
        };

        foreach (var clientApiKey in clientApiKeys)
        {
            // Null or empty keys are skipped, so an unset setting can never match a request.
            if (string.IsNullOrEmpty(clientApiKey.ApiKey) || _apiKeys.ContainsKey(clientApiKey.ApiKey))
                continue;
            _apiKeys.Add(clientApiKey.ApiKey, clientApiKey.InternalClientType);
        }
    }

    public bool TryResolve(string apiKey, out InternalClientType internalClientType)
    {
        // Null input returns false instead of reaching the dictionary lookup; on any miss the out
        // value is InternalClientType.None.
        if (apiKey != null && _apiKeys.TryGetValue(apiKey, out internalClientType))
            return true;

        internalClientType = InternalClientType.None;
        return false;
    }

    /// <summary>
    /// Pairs a key with its client type only while the dictionary is being built.
    /// </summary>
    private readonly record struct InternalClientApiKey(string ApiKey, InternalClientType InternalClientType);
}
