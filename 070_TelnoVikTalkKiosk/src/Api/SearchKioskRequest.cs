/*
 * Holds the optional, init-only criteria and paging values of a kiosk search request.
 */
using System;
using System.ComponentModel;
using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk.Api;

public class SearchKioskRequest
{
    public string? ComplexSearch { get; init; }

    /// <summary>
    /// The text status is marked obsolete in favour of the typed StatusValue array.
    /// </summary>
    [Obsolete("используйте параметр StatusValue")]
    public string? Status { get; init; }

    public KioskDaemonStatus[]? StatusValue { get; init; }

    public string? Version { get; init; }

    public int? Offset { get; init; }

    /// <summary>
    /// The attribute only documents 30 as the default; the property itself stays null unless set.
    /// </summary>
    [DefaultValue(30)]
    public int? PageSize { get; init; }

    public string? GroupKey { get; init; }
}
