/*
 * Declares the module dependencies and the WebSocket and messaging wiring for the whiteboards
 * host; Program passes this class to UseBackyard. ConfigureDependencies routes three whiteboard
 * WebSocket message types to one handler. It also adds three broadcasting consumers: one for
 * update groups, one for blocked whiteboards and one for disabled users.
 */
using Backyard.Modules;
using Backyard.Telemetry.AspNetCore;
using Backyard.Telemetry.Graphite;
using Backyard.Telemetry.System;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Email;
using TelnoVik.Talk.ExternalMessengerLinks;
using TelnoVik.Talk.Messaging;
using TelnoVik.Talk.Messaging.Extensions.Endpoints;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Platform.Users;
using TelnoVik.Talk.SignInTokens;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.VostokThrottling;
using TelnoVik.Talk.Web.Context;
using TelnoVik.Talk.WebSockets;
using TelnoVik.Talk.Whiteboards.Host.Consumers;
using TelnoVik.Talk.Whiteboards.Host.WsHandlers;
using TelnoVik.Talk.Whiteboards.Permissions;
using TelnoVik.Talk.Whiteboards.Server;
using TelnoVik.Talk.WebSockets.Extensions;

namespace TelnoVik.Talk.Whiteboards.Host;

[DependsOn(
    typeof(OpenTelemetryMetricsModule),
    typeof(GraphiteTelemetryModule),
    typeof(AspNetCoreTelemetryModule),
    typeof(SystemTelemetryModule),
    typeof(UsersModule),
    typeof(UserDomainsModule),
    typeof(SignInTokensModule),
    typeof(MessagingModule),
    typeof(WhiteboardsServerModule),
    typeof(WebContextModule),
    typeof(WsModule),
    typeof(WhiteboardsModule),
    typeof(WhiteboardsPermissionsModule),
    typeof(EmailModule),
    typeof(ExternalMessengerLinksModule),
    typeof(VostokThrottlingModule)
)]
public class TalkWhiteboardsHostModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // The open, close and update message types all go to the same WhiteboardWsHandler, so the
        // handler has to tell them apart itself. Each call returns the collection, which allows
        // the calls to be chained.
        dependencies.RegisterWsHandlers<WhiteboardWsHandler>("board_open")
                    .RegisterWsHandlers<WhiteboardWsHandler>("board_close")
                    .RegisterWsHandlers<WhiteboardWsHandler>("board_update");

        // The blocked-event consumer is registered as a regular broadcasting consumer, while the
        // update-group and user-disabled consumers are registered as rare ones.
        dependencies.AddRareBroadcastingConsumer<WhiteboardUpdateGroupConsumer>()
                    .AddRegularBroadcastingConsumer<WhiteboardsBlockedEventConsumer>()
                    .AddRareBroadcastingConsumer<UserDisabledEventWhiteboardWsConsumer>();
    }
}
