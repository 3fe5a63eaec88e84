/*
 * Read-only poll option: every property has an init accessor only, so values are fixed after
 * construction; UsedImplicitly stops the analyzer reporting those accessors as unused.
 */
using JetBrains.Annotations;

namespace TelnoVik.Talk.Chat.Api.Models;

public class TalkChatPollAttachmentOption
{
    public required string Id { get; [UsedImplicitly] init; }
    public required string Text { get; [UsedImplicitly] init; }
    public int Order { get; [UsedImplicitly] init; }
    public bool IsCorrectAnswer { get; [UsedImplicitly] init; }
    public int VotesCount { get; [UsedImplicitly] init; }
    public bool IsChosenByUser { get; [UsedImplicitly] init; }
}
