// Stand-in for Vostok.Commons.Threading: a random source safe to call from any thread.
namespace Vostok.Commons.Threading;

public static class ThreadSafeRandom
{
    public static double NextDouble() => Random.Shared.NextDouble();

    public static int Next(int maxValue) => Random.Shared.Next(maxValue);
}
