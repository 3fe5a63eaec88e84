/*
 * Extends the limiter service with removing a try for the same keys that AddTry takes.
 */
using System.Threading.Tasks;

namespace TelnoVik.Talk.Limiter
{
    public interface ITryLimiterService : IRateLimiterService
    {
        ValueTask RemoveTry(params string[] keys);
    }
}
