/*
 * Blocks the caller until the task finishes. GetAwaiter().GetResult() rethrows the task's original
 * exception instead of wrapping it in AggregateException the way Wait or Result do.
 */
using System.Threading.Tasks;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Extensions
{
    internal static class TaskExtensions
    {
        public static T AwaitResult<T>(this Task<T> task)
        {
            return task.GetAwaiter().GetResult();
        }

        public static void AwaitResult(this Task task)
        {
            task.GetAwaiter().GetResult();
        }
    }
}
