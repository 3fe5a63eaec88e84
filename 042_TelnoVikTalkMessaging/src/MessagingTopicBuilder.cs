/*
 * Converts between the topic names clients use and server topics of the form ws_{domain}_{name} or
 * personal_{domain}_{user}. BuildTopic maps a client name forward and sends an anonymous user's
 * personal request to the muted topic. BuildClientTopic maps a server topic back to the client
 * name.
 */
namespace TelnoVik.Talk.Messaging;

public static class MessagingTopicBuilder
{
    public static string BuildTopic(string domainId, bool isAnonymous, string userId, string receivedTopic)
    {
        return receivedTopic == PersonalPrefix
                   ? isAnonymous ? BuildMutedTopic() : BuildPersonalTopic(domainId, userId)
                   : BuildCommonTopic(receivedTopic, domainId);
    }

    public static string BuildClientTopic(string source)
    {
        // Example: ws_d1_chat_room splits into ws, d1, chat and room. Skipping two parts and
        // rejoining gives chat_room, so underscores inside the name are kept.
        if (source.StartsWith("ws_"))
            return string.Join("_", source.Split('_').Skip(2));

        // Every personal topic collapses to the bare prefix, which BuildTopic recognises again.
        if (source.StartsWith("personal_"))
            return PersonalPrefix;

        return source;
    }

    public static bool IsTopicMuted(string topic)
    {
        return string.Equals(topic, MutedSign);
    }

    public static string BuildCommonTopic(string receivedTopic, string domainId) => $"{WsPrefix}_{domainId}_{receivedTopic}";

    internal static string BuildMutedTopic() => MutedSign;

    public static string BuildPersonalTopic(string domainId, string userId) => $"{PersonalPrefix}_{domainId}_{userId}";

    private const string PersonalPrefix = "personal";
    private const string WsPrefix = "ws";
    private const string MutedSign = "_muted";
}
