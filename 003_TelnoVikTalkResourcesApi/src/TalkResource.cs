/*
 * Abstract base record for resources; key, title, creator and creation date are marked Required
 * for data-annotation validation, while the modifier fields are optional.
 */
using System.ComponentModel.DataAnnotations;
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Resources.Api;

public abstract record TalkResource
{
    [Required]
    public string Key { get; init; }

    [Required]
    public string Title { get; init; }

    [Required]
    public TalkUser CreatedBy { get; init; }

    [Required]
    public DateTime CreatedDate { get; init; }

    public TalkUser? ModifiedBy { get; init; }

    /// <summary>
    /// Neither Required nor nullable, so an unset value stays at DateTime's default instead of
    /// null.
    /// </summary>
    public DateTime ModifiedDate { get; init; }
}
