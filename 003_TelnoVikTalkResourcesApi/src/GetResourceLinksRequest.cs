/*
 * Request model for a paged listing of resource links of one target type, checked by data
 * annotations, with an optional page token string.
 */
using System.ComponentModel.DataAnnotations;
using TelnoVik.Talk.Search;

namespace TelnoVik.Talk.Resources.Api;

public record GetResourceLinksRequest : IPaginationRequest
{
    public GetResourceLinksRequest()
    {
        // Default page size of 10 applies when Take is left unset, because object initializers run
        // after the constructor and can still override it.
        Take = 10;
    }

    [Range(1, 100)]
    public int Take { get; init; }

    [Required]
    [EnumDataType(typeof(TalkResourceType))]
    public TalkResourceType TargetType { get; init; }

    public string? PageTokenString { get; init; }
}
