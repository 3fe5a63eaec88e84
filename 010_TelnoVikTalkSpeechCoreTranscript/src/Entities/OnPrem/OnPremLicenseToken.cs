/*
 * Stored document that pairs a string key with a token string.
 */
using Backyard.Data;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.OnPrem;

public class OnPremLicenseToken : IHasPrimaryKey<string>
{
    public string Id { get; set; } = null!;

    public string Token { get; set; } = null!;
}
