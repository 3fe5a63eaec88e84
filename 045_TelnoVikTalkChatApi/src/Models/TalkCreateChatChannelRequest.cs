/*
 * Channel creation request that validates itself through IValidatableObject, so DataAnnotations
 * validation reports its participant rules as ordinary errors.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace TelnoVik.Talk.Chat.Api.Models;

public record TalkCreateChatChannelRequest(TalkChatChannelParticipant[]? Participants) : IValidatableObject
{
    /// <summary>
    /// An empty array yields only the first error, because the second check finds nothing to match.
    /// </summary>
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        if (!Participants!.Any())
            yield return new ValidationResult("Не задано ни одного участника чат-канала");

        // Rejects both-null and both-set entries: UserKey "a" with AnonymousId null passes, while
        // "a" with "b", or null with null, yields the error.
        if (Participants!.Any(participant => participant.UserKey == null && participant.AnonymousId == null || participant.UserKey != null && participant.AnonymousId != null))
            yield return new ValidationResult("У каждого участника чат-канала должен быть задан либо userKey, либо anonymousId");
    }
}
