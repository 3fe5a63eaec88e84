using System.ComponentModel;

namespace TelnoVik.Talk.Search;

public record SearchRequest
{
    public string? SearchTerm { get; init; }

    public int? Offset { get; init; }

    /// <summary>
    /// Null page size means the default of 30.
    /// </summary>
    [DefaultValue(DefaultPageSize)]
    public int? PageSize { get; init; }

    public const int DefaultPageSize = 30;
}
