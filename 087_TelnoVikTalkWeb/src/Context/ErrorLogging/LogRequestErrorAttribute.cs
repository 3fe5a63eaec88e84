/*
 * Marker for action methods whose request bodies are logged when they fail.
 */
namespace TelnoVik.Talk.Web.Context.ErrorLogging;

[AttributeUsage(AttributeTargets.Method)]
public class LogRequestErrorAttribute : Attribute
{
}
