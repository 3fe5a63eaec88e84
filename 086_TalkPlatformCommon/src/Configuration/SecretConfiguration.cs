/*
 * Carries a single secret key string as a settable property.
 */
namespace Talk.Platform.Common.Configuration;

public class SecretConfiguration
{
    public string SecretKey { get; set; }
}
