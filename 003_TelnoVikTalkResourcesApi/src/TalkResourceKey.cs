/*
 * Value-type identifier that names a resource by type and string key, and both parts must be set
 * when it is created.
 */
using System.ComponentModel.DataAnnotations;

namespace TelnoVik.Talk.Resources.Api;

public readonly record struct TalkResourceKey
{
    /// <summary>
    /// EnumDataType makes validation reject numeric values that match no defined TalkResourceType
    /// member.
    /// </summary>
    [Required]
    [EnumDataType(typeof(TalkResourceType))]
    public required TalkResourceType Type { get; init; }

    [Required]
    public required string Key { get; init; }
}
