/*
 * Plain exception carrying only a message, with no logging metadata.
 */
namespace TelnoVik.Talk.Common.Exceptions
{
    public class ConfigurationException(string message) : Exception(message)
    {
    }
}
