/*
 * Init-only settings; values left unset stay zero.
 */
namespace TelnoVik.Talk.Throttling.Configuration;

public class ThrottlingConfiguration
{
    public int AllowedSecondsInExhaustion { get; init; }
    public int AllowParallelRequestQuota { get; init; }
}
