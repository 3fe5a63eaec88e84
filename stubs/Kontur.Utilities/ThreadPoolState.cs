// Stand-in for Kontur.ThreadManagment: the thread pool state a service reports in its statistics.
namespace Kontur.ThreadManagment;

public class ThreadPoolState
{
    public int MinWorkerThreads { get; set; }
    public int UsedWorkerThreads { get; set; }
    public int MinIocpThreads { get; set; }
    public int UsedIocpThreads { get; set; }
}
