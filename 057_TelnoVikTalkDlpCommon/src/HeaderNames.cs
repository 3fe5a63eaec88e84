/*
 * Header names for DLP event messages, kept as compile-time constants and split into chat-specific
 * names and general names. Being const, each value is copied into any assembly that uses it when
 * that assembly compiles, so changing a string here means rebuilding those callers as well.
 */
namespace TelnoVik.Talk.Dlp.Common;

/// <summary>
/// Chat-only names. Those for the chat entity share the X-Chat-Entity- prefix, while the reply and
/// thread ids use plain X- names.
/// </summary>
public static class ChatHeaderNames
{
    public const string ReplyMessageId = "X-Reply-Message-Id";
    public const string ThreadId = "X-Thread-Id";
    public const string EntityId = "X-Chat-Entity-Id";
    public const string EntityName = "X-Chat-Entity-Name";
    public const string EntityType = "X-Chat-Entity-Type";
    public const string EntityPrivacy = "X-Chat-Entity-Privacy";
}

/// <summary>
/// General names. Content-Type and Content-Disposition are standard header names without the X-
/// prefix; every other name here carries it.
/// </summary>
public static class HeaderNames
{
    public const string VendorId = "X-Vendor-Id";
    public const string ProductId = "X-Product-Id";
    public const string ContentType = "Content-Type";

    public const string EventId = "X-Event-Id";
    public const string EventTime = "X-Event-Time";
    public const string EventType = "X-Event-Type";

    public const string SessionId = "X-Session-Id";
    public const string IpAddress = "X-Ip-Address";

    /// <summary>
    /// Fields for the acting user. The recipient, requester and accepter groups below repeat the
    /// same five fields (id, type, login, name, email), each under its own prefix.
    /// </summary>
    public const string UserId = "X-User-Id";
    public const string UserType = "X-User-Type";
    public const string UserLogin = "X-User-Login";
    public const string UserName = "X-User-Name";
    public const string UserEmail = "X-User-Email";
    public const string ConferenceId = "X-Conference-Id";
    public const string RoomName = "X-Room-Name";
    public const string SessionHallName = "X-Session-Hall-Name";
    public const string MessageId = "X-Message-Id";
    public const string AppPlatform = "X-App-Platform";

    public const string RecipientUserId = "X-Recipient-User-Id";
    public const string RecipientUserType = "X-Recipient-User-Type";
    public const string RecipientUserLogin = "X-Recipient-User-Login";
    public const string RecipientUserName = "X-Recipient-User-Name";
    public const string RecipientUserEmail = "X-Recipient-User-Email";

    public const string RequesterUserId = "X-Requester-User-Id";
    public const string RequesterUserType = "X-Requester-User-Type";
    public const string RequesterUserLogin = "X-Requester-User-Login";
    public const string RequesterUserName = "X-Requester-User-Name";
    public const string RequesterUserEmail = "X-Requester-User-Email";

    public const string AccepterUserId = "X-Accepter-User-Id";
    public const string AccepterUserType = "X-Accepter-User-Type";
    public const string AccepterUserLogin = "X-Accepter-User-Login";
    public const string AccepterUserName = "X-Accepter-User-Name";
    public const string AccepterUserEmail = "X-Accepter-User-Email";

    /// <summary>
    /// Recording fields. The two Is- names and the path and artifact-type names belong to the same
    /// recording group.
    /// </summary>
    public const string RecordingId = "X-Recording-Id";
    public const string RecordingUrl = "X-Recording-Url";
    public const string RecordingType = "X-Recording-Type";
    public const string IsAvailableForAbsentUsers = "X-Is-Available-For-Absent-Users";
    public const string IsAutoRecording = "X-Is-Auto-Recording";
    public const string RecordingPathToSave = "X-Recording-Path-To-Save";
    public const string RecordingArtifactType = "X-Recording-Artifact-Type";

    public const string FileName = "X-File-Name";
    public const string ContentDisposition = "Content-Disposition";
    /// <summary>
    /// Written as "DomainId" with no hyphen, unlike the other compound names, so any code that
    /// reads this header must match that exact spelling.
    /// </summary>
    public const string TestDomainId = "X-Test-DomainId";
}
