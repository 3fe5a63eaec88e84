using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Data.Extensions;

public static class DataServiceCollectionExtensions
{
    /// <summary>
    /// The adapter also becomes the one the async query extensions run through, process-wide.
    /// </summary>
    public static IServiceCollection AddDataAsyncAdapter<TAdapter>(this IServiceCollection services)
        where TAdapter : class, IDataAsyncAdapter, new()
    {
        var adapter = new TAdapter();
        QueryableAsyncExtensions.Adapter = adapter;
        return services.AddSingleton<IDataAsyncAdapter>(adapter);
    }
}
