/*
 * Masking options whose modes default to their first members, ShowFullName and ShowFullPost, so
 * unset settings hide nothing; additional info is shown unless turned off.
 */
namespace TelnoVik.Talk.Platform.Users.Domain.Masking;

/// <summary>
/// What anonymous viewers see of registered users.
/// </summary>
public class MaskingSettings
{
    public NameMaskingMode NameMaskingMode { get; set; }
    public PostMaskingMode PostMaskingMode { get; set; }
    public bool ShowAdditionalInfo { get; set; } = true;
}

public enum NameMaskingMode
{
    ShowFullName,
    ShowFirstLetterSurname,
    ShowFirstNameOnly,
}

public enum PostMaskingMode
{
    ShowFullPost,
    HidePost,
}
