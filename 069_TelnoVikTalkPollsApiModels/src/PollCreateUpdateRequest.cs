/*
 * Holds the body for creating or editing a poll. Attributes check each field, then Validate adds
 * two cross-field rules: option ids must be unique, and a quiz must have revoting disabled.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

using Talk.Platform.Common.Attributes;

namespace TelnoVik.Talk.Polls.Api.Models;

public class PollCreateUpdateRequest : IValidatableObject
{
    [RequiredIf(nameof(IsPublished), true)]
    [MemberNotNullWhen(true, nameof(IsPublished))]
    public string? ChannelId { get; set; }

    public bool IsAnonymous { get; set; }
    public bool IsMultiSelection { get; set; }
    /// <summary>
    /// Defaults to true, so ChannelId is required unless the caller sends false.
    /// </summary>
    public bool IsPublished { get; set; } = true;
    public bool IsRevoteDisabled { get; set; }

    [Length(2, 100)]
    [Required]
    public required TalkPollOption[] Options { get; set; }

    public bool ShowInOverlay { get; set; }

    [Required]
    [StringLength(250)]
    public string Title { get; set; }

    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        // GroupBy puts options with equal Id in one group, and several null Ids also share a
        // group. For example, ids a, b, a give a group of two and the error.
        if (
            Options.GroupBy(x => x.Id).Any(x => x.Count() > 1))
        {
            yield return new ValidationResult("Варианты ответов должны быть с разными идентификаторами");
        }

        if (IsQuiz() && !IsRevoteDisabled)
        {
            yield return new ValidationResult("В режиме викторины переголосование должно быть выключено");
        }
    }

    /// <summary>
    /// A poll counts as a quiz as soon as any one option is marked correct.
    /// </summary>
    private bool IsQuiz()
    {
        return Options.Any(x => x.IsCorrectAnswer);
    }
}
