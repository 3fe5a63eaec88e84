using MassTransit;
using MassTransit.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.Messaging.Extensions.Endpoints;

/// <summary>
/// A broadcasting consumer gets every published event on every running instance: each instance
/// reads its own temporary (auto-delete) queue bound to the event's exchange. Regular consumers get
/// a queue each; rare consumers share one queue per instance.
/// </summary>
public static class BroadcastingConsumerExtensions
{
    public static IServiceCollection AddRareBroadcastingConsumer<TConsumer>(this IServiceCollection services)
        where TConsumer : class, IConsumer =>
        services.AddBroadcastingConsumer<TConsumer>(true);

    public static IServiceCollection AddRegularBroadcastingConsumer<TConsumer>(this IServiceCollection services)
        where TConsumer : class, IConsumer =>
        services.AddBroadcastingConsumer<TConsumer>(false);

    internal static void ConfigureBroadcastingEndpoints(this IRabbitMqBusFactoryConfigurator cfg, IBusRegistrationContext context)
    {
        var consumers = context.GetServices<BroadcastingConsumer>().ToList();
        var rare = consumers.Where(c => c.IsRare).ToList();
        if (rare.Count > 0)
            cfg.ReceiveEndpoint(new TemporaryEndpointDefinition(), null, e => rare.ForEach(c => e.ConfigureConsumer(context, c.ConsumerType)));
        foreach (var regular in consumers.Where(c => !c.IsRare))
            cfg.ReceiveEndpoint(new TemporaryEndpointDefinition(), null, e => e.ConfigureConsumer(context, regular.ConsumerType));
    }

    private static IServiceCollection AddBroadcastingConsumer<TConsumer>(this IServiceCollection services, bool isRare)
        where TConsumer : class, IConsumer
    {
        services.RegisterConsumer<TConsumer>();
        services.AddSingleton(new BroadcastingConsumer(typeof(TConsumer), isRare));
        return services;
    }

    private record BroadcastingConsumer(Type ConsumerType, bool IsRare);
}
