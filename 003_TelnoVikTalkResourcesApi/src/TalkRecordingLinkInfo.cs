/*
 * Recording link data with a required creator, a description and an upload status string, plus a
 * flag for whether any quality is completed.
 */
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Resources.Api;

public record TalkRecordingLinkInfo : TalkResourceLinkInfo
{
    public required TalkUser CreatedBy { get; init; }

    public required string Description { get; init; }

    public bool IsAnyQualityCompleted { get; init; }

    public required string UploadStatus { get; init; }
}
