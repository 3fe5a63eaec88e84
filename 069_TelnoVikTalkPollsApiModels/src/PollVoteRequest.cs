/*
 * Body of a vote: the ids of the chosen options, which are required and checked for repeats.
 */
using System.ComponentModel.DataAnnotations;

namespace TelnoVik.Talk.Polls.Api.Models;

public class PollVoteRequest : IValidatableObject
{
    [Required(ErrorMessage = "Options is required")]
    public string[] OptionIds { get; set; }

    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        // The same id given twice, such as a, a, yields one "Options duplicated" error.
        if (
            OptionIds.GroupBy(x => x).Any(x => x.Count() > 1))
        {
            yield return new ValidationResult("Options duplicated");
        }
    }
}
