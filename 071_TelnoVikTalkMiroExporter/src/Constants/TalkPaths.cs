/*
 * Defines request paths on the Talk API and the string keys for a task's MetaInfo dictionary. The
 * paths are relative and only become full addresses once joined to a base address.
 */
namespace TelnoVik.Talk.MiroExporter.Constants;

internal static class TalkPaths
{
    internal const string TaskCompletePath = "/api/miro/exporter/task/state";
    internal const string UploadFilesPath = "/api/miro/exporter/upload";
}

internal static class TaskMetaInfoKeys
{
    internal const string DomainId = "domainId";
    internal const string UserId = "userId";
    /// <summary>
    /// Key under which a task can carry its own Talk API base address instead of the configured
    /// one.
    /// </summary>
    internal const string TalkApiUri = "talkApiUri";
    internal const string ErrorMessage = "errorMessage";
    internal const string BoardTitle = "boardTitle";
}
